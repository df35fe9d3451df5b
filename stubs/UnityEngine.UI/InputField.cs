// Stand-in for Unity's UI (uGUI): InputField. The typed string is its text (a test or the
// start program sets it as a player would type it); the placeholder is the hint graphic.
namespace UnityEngine.UI
{
    /// <summary>A text entry box.</summary>
    public class InputField : Selectable
    {
        private string m_Text = string.Empty;

        /// <summary>The string entered.</summary>
        public string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }

        /// <summary>The hint shown while the box is empty (usually a Text).</summary>
        public Graphic placeholder { get; set; }
    }
}
