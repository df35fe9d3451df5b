using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Fits the game to the screen. The design size is 1080x1920 (portrait); a screen narrower
    /// than that keeps the design width in view, a wider one the design height. DUpdate redoes
    /// the cameras it has adapted when the screen size changes.
    /// </summary>
    public class GameAdapterUtils
    {
        public const float DesignWidth = 1080f;
        public const float DesignHeight = 1920f;
        /// <summary>
        /// Top inset kept free for a notch on tall screens, in design pixels.
        /// </summary>
        public const float SmarIslandHeight = 60f;

        private int m_ScreenWidth;
        private int m_ScreenHeight;
        private Camera m_LastCamera;
        private float m_LastCameraSize;

        public static float GetAspectScale()
        {
            if (Screen.height <= 0 || Screen.width <= 0)
            {
                return 1f;
            }
            float designAspect = DesignWidth / DesignHeight;
            float aspect = (float)Screen.width / Screen.height;
            return aspect < designAspect ? designAspect / aspect : 1f;
        }

        /// <summary>
        /// A screen narrower than the design shows more height so the full width stays in view.
        /// </summary>
        public void AdaptCamera(ref Camera camera)
        {
            if (camera == null)
            {
                return;
            }
            if (camera.orthographic)
            {
                if (m_LastCamera != camera)
                {
                    m_LastCamera = camera;
                    m_LastCameraSize = camera.orthographicSize;
                }
                camera.orthographicSize = m_LastCameraSize * GetAspectScale();
            }
            m_ScreenWidth = Screen.width;
            m_ScreenHeight = Screen.height;
        }

        public void DUpdate()
        {
            if (m_LastCamera != null && (m_ScreenWidth != Screen.width || m_ScreenHeight != Screen.height))
            {
                Camera camera = m_LastCamera;
                AdaptCamera(ref camera);
            }
        }

        /// <summary>
        /// The canvas scales with the screen, by width on narrow screens and by height on wide ones.
        /// </summary>
        public static void AdaptCanvas(Canvas canvas)
        {
            if (canvas == null)
            {
                return;
            }
            UnityEngine.UI.CanvasScaler scaler = canvas.GetComponent<UnityEngine.UI.CanvasScaler>();
            if (scaler == null)
            {
                return;
            }
            scaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(DesignWidth, DesignHeight);
            scaler.matchWidthOrHeight = GetAspectScale() > 1f ? 0f : 1f;
        }

        /// <summary>
        /// On a screen taller than the design the top bar moves down by the notch inset.
        /// </summary>
        public static void AdaptSmarIsland(RectTransform topUi)
        {
            if (topUi == null || Screen.width <= 0)
            {
                return;
            }
            float aspect = (float)Screen.height / Screen.width;
            if (aspect > DesignHeight / DesignWidth + 0.01f)
            {
                Vector2 pos = topUi.anchoredPosition;
                pos.y -= SmarIslandHeight;
                topUi.anchoredPosition = pos;
            }
        }
    }
}
