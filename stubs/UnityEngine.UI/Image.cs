// Stand-in for Unity's UI (uGUI): Image and RawImage. They keep the sprite/texture and
// fill values the code sets; nothing is drawn.
namespace UnityEngine.UI
{
    /// <summary>Shows a sprite.</summary>
    public class Image : MaskableGraphic
    {
        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        /// <summary>The sprite shown.</summary>
        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public enum Type { Simple, Filled }

        /// <summary>How the sprite is drawn, as the prefab (not written) holds it: an image whose fill
        /// the code sets is a filled one, the only type a fill shows on.</summary>
        public Type type { get; private set; }

        /// <summary>Fraction shown for a filled image, kept in [0, 1].</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set { m_FillAmount = Mathf.Clamp01(value); type = Type.Filled; }
        }
    }

    /// <summary>Shows a texture (e.g. a render texture) without a sprite.</summary>
    public class RawImage : MaskableGraphic
    {
        /// <summary>The texture shown.</summary>
        public Texture texture { get; set; }
    }
}
