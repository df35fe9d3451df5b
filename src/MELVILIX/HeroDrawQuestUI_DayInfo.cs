/*
 * Day tab of the quest panel. It shows a day label, a lock icon and a red dot for a collectable
 * reward, and on click passes its day number to the handler it was given.
 */
using System;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class HeroDrawQuestUI_DayInfo : DYBaseResUI
    {
        private int m_Day;
        private Action<int> m_ClickAction;
        private DYHeroDrawQuestMgr m_HeroDrawQuestMgr;

        [SerializeField] private RectTransform_Image_Container m_SelectedBG;
        [SerializeField] private RectTransform_Text_Container m_DayNumTxt;
        [SerializeField] private RectTransform_Image_Container m_Locking;
        [SerializeField] private RectTransform_Image_Container m_red;

        /// <summary>
        /// Called by the owner right after taking the tab from the pool. The red dot is set
        /// immediately; the owner calls RefreshRed again after a collect.
        /// </summary>
        public void InitUI(int day, Action<int> clickAction, bool isLock, DYHeroDrawQuestMgr heroDrawQuestMgr)
        {
            m_Day = day;
            m_ClickAction = clickAction;
            m_Locking.gameObject.SetActive(isLock);
            m_HeroDrawQuestMgr = heroDrawQuestMgr;
            m_DayNumTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1008),m_Day);
            transform.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClick);
            RefreshRed();
        }

        private void OnClick()
        {
            m_ClickAction?.Invoke(m_Day);
        }

        public void Selected(bool isSelect)
        {
            m_SelectedBG.gameObject.SetActive(isSelect);
        }

        /// <summary>
        /// Shows the dot only while the manager reports a reward can be collected for this tab's
        /// day.
        /// </summary>
        public void RefreshRed()
        {
            m_red.gameObject.SetActive(m_HeroDrawQuestMgr.CanGetReawrd(m_Day));
        }

        public RectTransform_Image_Container SelectedBG => m_SelectedBG;

        public RectTransform_Text_Container DayNumTxt => m_DayNumTxt;

        public RectTransform_Image_Container Locking => m_Locking;

        public RectTransform_Image_Container red => m_red;
    }
}
