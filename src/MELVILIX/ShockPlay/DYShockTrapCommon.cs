/*
 * Plain trap that keeps the base bullet setup and teardown but does nothing per frame, because
 * DUpdate is overridden empty and does not call the base.
 */
namespace MELVILIX.ShockPlay
{
    // 一般的无进度无行为的机关
    public class DYShockTrapCommon : DYShockTrap
    {
        public override void Init()
        {
            base.Init();
        }


        public override void DUpdate(float dt)
        {
            
        }


        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
