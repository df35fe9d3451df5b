/*
 * Drives the end-of-battle result panel. On open, it reads the gold earned in the current battle
 * and shows both the normal amount and twice that amount. It credits the normal amount right away
 * and moves the battle on to its next end step. An optional rewarded ad credits the same amount a
 * second time, so a finished ad brings the total to the doubled figure shown. Leaving, whether
 * through the quit button or after a successful ad, goes through the battle scene's
 * QuitGameByResult. The nested serializable containers bundle the scene references that each
 * widget needs.
 */
using MELVILIX.SDK;
using MainApp;
using System;
using UnityEngine.Events;

namespace MELVILIX
{
    public class BattleResult : DYBaseUI
    {
        /// <summary>
        /// Serializable holders filled in the inspector. Each pairs a GameObject and RectTransform
        /// with the UI component that widget uses.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;
            public UnityEngine.GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Button m_button;
            public UnityEngine.UI.Button button
            {
                get { return m_button; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Image m_image;
            public UnityEngine.UI.Image image
            {
                get { return m_image; }
            }
        }

        [System.Serializable]
        public class RectTransform_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;
            public UnityEngine.GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }
        }

        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;
            public UnityEngine.GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Image m_image;
            public UnityEngine.UI.Image image
            {
                get { return m_image; }
            }
        }

        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;
            public UnityEngine.GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;
            public UnityEngine.RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Text m_text;
            public UnityEngine.UI.Text text
            {
                get { return m_text; }
            }
        }

        [UnityEngine.SerializeField]
        private RectTransform_Container m_NornalNode;
        public RectTransform_Container NornalNode
        {
            get { return m_NornalNode; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_bglightbg;
        public RectTransform_Image_Container bglightbg
        {
            get { return m_bglightbg; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_AdIcon;
        public RectTransform_Image_Container AdIcon
        {
            get { return m_AdIcon; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Button_Image_Container m_Btn2;
        public RectTransform_Button_Image_Container Btn2
        {
            get { return m_Btn2; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_CmNum;
        public RectTransform_Text_Container CmNum
        {
            get { return m_CmNum; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_CmIcon;
        public RectTransform_Image_Container CmIcon
        {
            get { return m_CmIcon; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Button_Image_Container m_Btn1;
        public RectTransform_Button_Image_Container Btn1
        {
            get { return m_Btn1; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_Btn2txt;
        public RectTransform_Text_Container Btn2txt
        {
            get { return m_Btn2txt; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_CmNum3;
        public RectTransform_Text_Container CmNum3
        {
            get { return m_CmNum3; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_CmIcon3;
        public RectTransform_Image_Container CmIcon3
        {
            get { return m_CmIcon3; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Container m_waitAdDelay;
        public RectTransform_Container waitAdDelay
        {
            get { return m_waitAdDelay; }
        }


        [UnityEngine.SerializeField]
        private RectTransform_Text_Container m_waitAdTxt;
        public RectTransform_Text_Container waitAdTxt
        {
            get { return m_waitAdTxt; }
        }

        /// <summary>
        /// Init credits the base reward itself, so players who never press a button still get their
        /// gold.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            m_Btn1.button.onClick.AddListener(OnAdDouble);
            m_Btn2.button.onClick.AddListener(QuitGame);

            // For example, a gain of 150 shows "150" on CmNum and "300" on CmNum3, both formatted
            // by FormateMoneyUP.
            m_GoldCount = (double)Global.gApp.CurBattleScene.PassInfo.GetGainGold();
            m_CmNum.text.text = UiTools.FormateMoneyUP(m_GoldCount);
            m_CmNum3.text.text = UiTools.FormateMoneyUP(m_GoldCount * 2);

            // The base reward is added once here. The third argument is passed through as it
            // stands.
            var dto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, m_GoldCount, 3);
            Global.gApp.gGameItemFactory.AddItem(dto, null, false);

            // Called after the gold grant, so the next end step runs with the reward already
            // credited.
            Global.gApp.CurBattleScene.BattleEndStep2();

            ChangeLanguage();
        }
        /// <summary>
        /// The default of 1 is overwritten in Init before any handler can use it.
        /// </summary>
        private double m_GoldCount = 1;

        /// <summary>
        /// Chooses the ad click type from the battle result. Any result other than Win is reported
        /// as a lose double.
        /// </summary>
        private void OnAdDouble()
        {
            if (Global.gApp.CurBattleScene.Result == DYBattleResult.Win)
            {
                Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnWatchAd, this.gameObject, DYAdClickType.game_win_double);
            }
            else
            {
                Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnWatchAd, this.gameObject, DYAdClickType.game_lose_double);
            }
        }

        /// <summary>
        /// Nothing happens on a failed or skipped ad, and the panel stays open. On success the base
        /// amount is added again, so 150 earned becomes 300 in total, matching CmNum3, and the
        /// panel then quits.
        /// </summary>
        private void OnWatchAd(bool result)
        {
            if (result)
            {
                var dto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.GOLD, m_GoldCount, 20);
                Global.gApp.gGameItemFactory.AddItem(dto, null, false);
                QuitGame();
            }
        }

        /// <summary>
        /// The same exit path serves both the quit button and a successful ad.
        /// </summary>
        private void QuitGame()
        {
            Global.gApp.CurBattleScene.QuitGameByResult();
        }

        /// <summary>
        /// Adds nothing to the base close behaviour.
        /// </summary>
        public override void TouchClose()
        {
            base.TouchClose();
        }
    }
}
