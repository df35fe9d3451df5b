/*
 * Plain monster whose per-frame update only calls DYAIMonster.
 */
namespace MELVILIX
{
    public class DYNormalMonster : DYAIMonster
    {
        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
        }
    }
}
