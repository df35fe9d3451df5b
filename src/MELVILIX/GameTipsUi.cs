using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// A short tip on the top canvas; it shows the text for m_LiveTime seconds and then goes.
    /// </summary>
    public class GameTipsUi : MonoBehaviour
    {
        [SerializeField]
        private Text m_txt_tips;

        private float m_LiveTime = 2f;

        public void ShowText(string text)
        {
            if (m_txt_tips != null)
            {
                m_txt_tips.text = text;
            }
            gameObject.AddComponent<DelayDestroy>().SetLiveTime(m_LiveTime);
        }

        public void ShowText(int id)
        {
            ShowText(Global.gApp.gGameData.GetTipsInCurLanguage(id));
        }

        public void ShowText(int id, string param)
        {
            ShowText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(id), param));
        }
    }
}
