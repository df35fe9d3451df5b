/*
 * Base renderer whose virtual Init and OnDestroy hooks do nothing here.
 */
namespace MELVILIX
{
    public class RenderMgr
    {
        public virtual void Init()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
