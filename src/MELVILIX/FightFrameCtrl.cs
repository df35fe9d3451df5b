/*
 * Frame controller for the fight scene that adds nothing to FrameCtrl, so construction and
 * teardown go straight to the base.
 */
namespace MELVILIX
{
    public class FightFrameCtrl : FrameCtrl
    {
        public FightFrameCtrl(BaseScene scene, RenderMgr renderMgr = null) : base(scene, renderMgr)
        {

        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
