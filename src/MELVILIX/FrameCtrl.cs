namespace MELVILIX
{
    /// <summary>
    /// Runs one scene with its optional render manager: Init starts both, Update ticks the scene
    /// and OnDestroy ends both. GameCtrl holds one frame at a time.
    /// </summary>
    public class FrameCtrl
    {
        protected BaseScene m_Scene;
        protected RenderMgr m_RenderMgr;

        public FrameCtrl(BaseScene scene, RenderMgr renderMgr = null)
        {
            m_Scene = scene;
            m_RenderMgr = renderMgr;
        }

        public virtual void Init()
        {
            if (m_Scene != null)
            {
                m_Scene.Init();
            }
            if (m_RenderMgr != null)
            {
                m_RenderMgr.Init();
            }
        }

        public virtual void Update(float dt)
        {
            if (m_Scene != null)
            {
                m_Scene.Update(dt);
            }
        }

        public virtual void OnDestroy()
        {
            if (m_RenderMgr != null)
            {
                m_RenderMgr.OnDestroy();
            }
            if (m_Scene != null)
            {
                m_Scene.OnDestroy();
            }
        }
    }
}
