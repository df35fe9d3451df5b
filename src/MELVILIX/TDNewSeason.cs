/*
 * Fills a tower PVP season popup with the season's title, name and number. For the current season
 * it shows a fixed date range; for the next season it shows a countdown to the start. Init caches
 * the season manager, InitOnceInfo binds the confirm button to close the panel, and then one of
 * the two refresh methods fills the texts. Update redraws the countdown every frame, but only
 * while the flag set by RefreshNextSeasonUi is on.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 这是一个自动产生的类,详见DYBaseUI
    /// </summary>
    public class TDNewSeason : DYBaseUI
    {
        private DataMgr.DYTowerPvpSeasonMgr m_TowerPvpRankMgr;
        /// <summary>
        /// True only after RefreshNextSeasonUi. RefreshCurSeasonUi clears it so that Update stops
        /// overwriting the date-range text.
        /// </summary>
        private bool m_CountDown;
        /// <summary>
        /// Next season's start in milliseconds, compared against DateTimeUtil.GetUtcMills in
        /// UpdateCountDown.
        /// </summary>
        private double m_StartTime;
        [SerializeField] private RectTransform_Text_Container m_txt_seasonTitle;
        [SerializeField] private RectTransform_Text_Container m_txt_seasonName;
        [SerializeField] private RectTransform_Text_Container m_seasonNum;
        [SerializeField] private RectTransform_Text_Container m_txt_seasonTime;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_confirm;
        
        public override void Init(string name, WndUICfg info)
        {
            // Cached manager used by both refresh methods, to get the current season and the next
            // season's start time.
            m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            base.Init(name, info);
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_confirm.SetOnClick(OnCofirmBtn);
        }

        private void Update()
        {
            if (m_CountDown)
            {
                // Rewrites the time text each frame, so the remaining time stays current while the
                // panel is open.
                UpdateCountDown();
            }
        }
    
        /// <summary>
        /// 刷新当前赛季
        /// </summary>
        public void RefreshCurSeasonUi()
        {
            // Cleared before the null check so a countdown from an earlier next-season refresh
            // cannot keep replacing this text.
            m_CountDown = false;
            var data = Global.gApp.gGameData.TowerPvpGroup.Get(m_TowerPvpRankMgr.GetSeason());
            // No config row for the manager's current season closes the panel instead of showing
            // empty texts.
            if (data == null)
            {
                TouchClose();
                return;
            }
            m_txt_seasonTitle.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(1323));  //时间标题
            m_txt_seasonName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(data.name));
            m_seasonNum.SetText(data.seasonNum);
            // startDate is read as year, month, day, and taken as midnight UTC.
            DateTime startData = new DateTime(data.startDate[0],data.startDate[1],data.startDate[2],0,0,0,DateTimeKind.Utc);
            // The last settlementPeriod entry is a day count that includes the start day, hence
            // the minus one. For example, 7 with a start on day 1 of a month ends on day 7.
            DateTime endData = startData.AddDays(data.settlementPeriod[data.settlementPeriod.Length-1] - 1);
            // Numbers are not zero-padded, so a single-digit month or day prints as one digit.
            string showTime = String.Format("{0}.{1}.{2} - {3}.{4}.{5}", startData.Year, startData.Month, startData.Day,endData.Year, endData.Month, endData.Day);
            m_txt_seasonTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1349),showTime));  
        }
        
        /// <summary>
        /// 刷新下赛季
        /// </summary>
        public void RefreshNextSeasonUi(DYTowerPvp_groupItem groupItem)
        {
            m_CountDown = true;
            if (groupItem == null)
            {
                TouchClose();
                return;
            }
            m_txt_seasonTitle.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(1378));  //时间标题
            m_txt_seasonName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(groupItem.name));
            m_seasonNum.SetText(groupItem.seasonNum);
            
            m_StartTime = m_TowerPvpRankMgr.GetSpecifyTime(groupItem);
            // Called at once so the text is filled before the next Update frame.
            UpdateCountDown();
        }

        private void UpdateCountDown()
        {
            double curTimeMills = DateTimeUtil.GetUtcMills();
            // A future start shows the remaining milliseconds formatted as days and hours. Once
            // the start time has passed, the same template gets a plain 0.
            if (m_StartTime > curTimeMills)
            {
                m_txt_seasonTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1362), 
                    Global.gApp.gGameData.GetTimeLongInCurLanguageDayHouse(m_StartTime - curTimeMills)));
            }
            else
            {
                m_txt_seasonTime.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1362),0));
            }
        }

        private void OnCofirmBtn()
        {
            TouchClose();
        }

        public RectTransform_Text_Container txt_seasonTitle
        {
            get { return m_txt_seasonTitle; }
        }

        public RectTransform_Text_Container txt_seasonName
        {
            get { return m_txt_seasonName; }
        }

        public RectTransform_Text_Container seasonNum
        {
            get { return m_seasonNum; }
        }

        public RectTransform_Text_Container txt_seasonTime
        {
            get { return m_txt_seasonTime; }
        }

        public RectTransform_Button_Image_Container btn_confirm
        {
            get { return m_btn_confirm; }
        }

        protected override void OnReleaseList()
        {
        }
    }
}
