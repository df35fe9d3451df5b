// Stand-in for Unity's UI (uGUI): CanvasScaler. Keeps the scaling settings the code sets;
// nothing is drawn, so no scale is applied.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>How a canvas scales with the screen.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        /// <summary>The ways a canvas can follow the screen size.</summary>
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
        }

        /// <summary>How the canvas follows the screen size.</summary>
        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;

        /// <summary>The screen size the layout was designed for.</summary>
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);

        /// <summary>0 scales by width, 1 by height, values between blend the two.</summary>
        public float matchWidthOrHeight { get; set; }
    }
}
