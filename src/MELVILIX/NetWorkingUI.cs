/*
 * A window that only runs its base initialisation and language setup, with an empty release hook.
 */
namespace MELVILIX
{
    public class NetWorkingUI : DYBaseUI
    {
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            base.ChangeLanguage();
        }
        protected override void OnReleaseList()
        {

        }
    }
}
