/*
 * Serializable holders that bundle a GameObject with component references assigned in the
 * Inspector, such as its Transform or RectTransform and a Button, Image, Text, InputField or
 * Toggle. Each one exposes its references as read-only properties. Some also add small helpers
 * that pass straight to the component or to extension methods, for activation, click binding,
 * sprites, fill, text and alpha. Every field starts null and is only filled by Unity
 * serialization, so each helper expects its matching field to be set in the Inspector.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{

    /// <summary>
    /// Pairs a GameObject with a Transform; they are two separate serialized fields, so nothing in
    /// code requires the Transform to belong to that GameObject.
    /// </summary>
    [System.Serializable]
    public class Transform_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private Transform m_transform = null;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_transform;

        public void SetActive(bool isActive)
        {
            m_GameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Same pattern as Transform_Container, but holds a RectTransform for UI layout.
    /// </summary>
    [System.Serializable]
    public class RectTransform_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;

        public void SetActive(bool isActive)
        {
            m_GameObject.SetActive(isActive);
        }
    }


    /// <summary>
    /// For a clickable image; click binding and sprite changes go through the Button and Image
    /// extension methods.
    /// </summary>
    [System.Serializable]
    public class RectTransform_Button_Image_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private Button m_button = null;
        [SerializeField]
        private Image m_image = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public Button button => m_button;
        public Image image => m_image;

        /// <summary>
        /// Passes the action to the AddOnClick extension; whether existing listeners are kept or
        /// replaced is decided there.
        /// </summary>
        public void SetOnClick(UnityEngine.Events.UnityAction action)
        {
            m_button.AddOnClick(action);
        }

        public void SetActive(bool isActive)
        {
            m_GameObject.SetActive(isActive);
        }

        /// <summary>
        /// withActive is passed through unchanged to the Image SetSprite extension.
        /// </summary>
        public void SetSprite(Sprite sprite, bool withActive = false)
        {
            m_image.SetSprite(sprite, withActive);
        }

        public void SetAlphaA(float a)
        {
            // Only alpha changes and red, green and blue keep their values, so 0 hides the image
            // without deactivating its GameObject.
            Color color = m_image.color;
            color.a = a;

            m_image.color = color;
        }
    }

    /// <summary>
    /// Image for one element; the helpers go through the Image extensions.
    /// </summary>
    [System.Serializable]
    public class RectTransform_Image_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private Image m_image = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public Image image => m_image;

        public void SetActive(bool isActive)
        {
            m_GameObject.SetActive(isActive);
        }

        public void SetSprite(Sprite sprite, bool withActive = false)
        {
            m_image.SetSprite(sprite, withActive);
        }

        /// <summary>
        /// Passes a value and its maximum to the Image SetFillAmount extension, which works out the
        /// ratio; the float overload below sets fillAmount directly, where Unity clamps it to 0..1.
        /// </summary>
        public void SetFillAmount(double val, double max)
        {
            m_image.SetFillAmount(val, max);
        }

        public void SetFillAmount(float val)
        {
            m_image.fillAmount = val;
        }

        public void SetColor(Color col)
        {
            m_image.color = col;
        }

        /// <summary>
        /// Color is a struct, so it is copied, changed and assigned back.
        /// </summary>
        public void SetAlphaA(float a)
        {
            Color color = m_image.color;
            color.a = a;

            m_image.color = color;
        }
    }

    /// <summary>
    /// Holds references only and has no helper methods.
    /// </summary>
    [System.Serializable]
    public class RectTransform_Text_Button_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private Text m_text = null;
        [SerializeField]
        private Button m_button = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public Text text => m_text;

        public Button button => m_button;

    }

    /// <summary>
    /// Text element with helpers that format numbers, tips or plain strings through the Text
    /// extensions.
    /// </summary>
    [System.Serializable]
    public class RectTransform_Text_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private Text m_text = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public Text text => m_text;

        public void SetActive(bool isActive)
        {
            m_GameObject.SetActive(isActive);
        }

        public void SetText(string val)
        {
            m_text.SetText(val);
        }

        /// <summary>
        /// The number goes through UiTools.FormateMoney before it is shown, so it is displayed as
        /// formatted text rather than raw digits.
        /// </summary>
        public void SetTextFormat(double val)
        {
            var str = UiTools.FormateMoney(val);
            m_text.SetText(str);
        } 
        public void SetText(int val)
        {
            m_text.SetText(val);
        }

        /// <summary>
        /// tipsId and args are handed unchanged to the SetTips extension on Text.
        /// </summary>
        public void SetTips(int tipsId, params object[] args)
        {
            this.text.SetTips(tipsId, args);
        }

        public void SetTextColor(Color col)
        {
            m_text.color = col;
        }
            

        public void ClearText()
        {
            // Clears by setting an empty string through the same SetText extension used for other
            // text.
            text.SetText(string.Empty);
        }
    }

    /// <summary>
    /// References only; reading from or writing to the input field is left to callers.
    /// </summary>
    [System.Serializable]
    public class RectTransform_InputField_Image_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private InputField m_inputField = null;
        [SerializeField]
        private Image m_image = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public InputField inputField => m_inputField;
        public Image image => m_image;

    }

    [System.Serializable]
    public class RectTransform_Button_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private Button m_button = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public Button button => m_button;

        public void SetOnClick(UnityEngine.Events.UnityAction action)
        {
            m_button.AddOnClick(action);
        }

        public void SetActive(bool isActive)
        {
            m_GameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// References only; toggle state and listeners are handled by callers.
    /// </summary>
    [System.Serializable]
    public class RectTransform_Toggle_Container
    {
        [SerializeField]
        private GameObject m_GameObject = null;
        [SerializeField]
        private RectTransform m_rectTransform = null;
        [SerializeField]
        private Toggle m_toggle = null;

        public GameObject gameObject => m_GameObject;
        public RectTransform rectTransform => m_rectTransform;
        public Toggle toggle => m_toggle;
    }
}
