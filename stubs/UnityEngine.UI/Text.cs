// Stand-in for Unity's UI (uGUI): Text. Keeps the string, font, size and alignment the
// code sets; its preferred size is measured plainly from the characters and the font size.
namespace UnityEngine.UI
{
    /// <summary>A label.</summary>
    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        /// <summary>The string shown.</summary>
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }

        /// <summary>The font used.</summary>
        public Font font { get; set; }

        /// <summary>Size of the characters in points.</summary>
        public int fontSize { get; set; } = 14;

        /// <summary>Where the text sits inside its rect.</summary>
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

        /// <summary>Width the text needs on one line per line break: half the font size for a
        /// narrow (ASCII) character, the full size for a wide one; rich-text tags take no room.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f, line = 0f;
                bool inTag = false;
                foreach (char c in m_Text)
                {
                    if (c == '\n')
                    {
                        widest = Mathf.Max(widest, line);
                        line = 0f;
                        continue;
                    }
                    if (c == '<')
                        inTag = true;
                    if (!inTag)
                        line += c < 128 ? fontSize * 0.5f : fontSize;
                    if (c == '>')
                        inTag = false;
                }
                return Mathf.Max(widest, line);
            }
        }
    }
}
