/*
 * Frame controller for the main scene that only forwards construction and OnDestroy to FrameCtrl.
 */
namespace MELVILIX
{
    public class MainFrameCtrl : FrameCtrl
    {
        public MainFrameCtrl(BaseScene scene, RenderMgr renderMgr = null) : base(scene, renderMgr)
        {
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
