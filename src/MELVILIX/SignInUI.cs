/*
 * Shows the weekly sign-in panel and lets the player claim each day's reward, either normally or
 * doubled after an ad. Init wires the buttons and fetches the sign-in manager, then InitDayItem
 * binds the manager's current week entries to the "dayN" children of the rewards node and selects
 * the entry for today's login day. The selected entry in m_SelectItems drives FreshBtnState and
 * both claim handlers. A claim goes to the manager (SignIn, or SignInAd after a successful ad); a
 * non-null reward opens either the hero-unlock panel or the common item popup, then refreshes the
 * claimed entry and the buttons. A DayRefresh message refreshes every entry.
 */
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

namespace MELVILIX
{
    public class SignInUI : DYBaseUI
    {
        // 7 DayItems.
        private List<DYSignInUIItems> m_DayItems;
        // SignInMgr.
        private DYSignInMgr m_SignInMgr;
        // 当前选择的Item.
        private DYSignInUIItems m_SelectItems;

        #region 元素声明
        [SerializeField]private RectTransform_Button_Image_Container m_CloseBtn;
        
        [SerializeField]private RectTransform_Container m_Rewards;
        
        [SerializeField]private RectTransform_Container m_btnNode;
        
        [SerializeField]private RectTransform_Button_Image_Container m_btn_collect;
        
        [SerializeField]private RectTransform_Text_Container m_txt_claim;
        
        [SerializeField]private RectTransform_Button_Image_Container m_btn_double;
        
        [SerializeField]private RectTransform_Text_Container m_txt_double;
        
        [SerializeField]private RectTransform_Image_Container m_img_AD;
        
        [SerializeField]private RectTransform_Image_Container m_img_adFreeTag;
        
        [SerializeField]private RectTransform_Image_Container m_doubleRP;
        
        /// <summary>
        /// Panel shown in place of the common reward popup when the first reward is a hero; Init
        /// hides it and the OK button hides it again.
        /// </summary>
        [SerializeField]private RectTransform_Container m_newHeroUnlock;
        
        [SerializeField]private RectTransform_Container m_openNode;
        
        [SerializeField]private RectTransform_Container m_HeroIcon;
        
        [SerializeField]private RectTransform_Button_Image_Container m_btn_OK;
        #endregion 元素声明
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_CloseBtn.button.onClick.AddListener(TouchClose);
            m_btn_OK.button.onClick.AddListener(CloseNewHeroUi);
            m_btn_collect.button.onClick.AddListener(OnCollect);
            m_btn_double.button.onClick.AddListener(OnCollectDouble);
            // The manager is cached here before InitDayItem runs, so the claim handlers can use it
            // later.
            m_SignInMgr = Global.gApp.gSystemMgr.gSignInMgr;
            // The list is created before InitDayItem fills it; FreshUI and GetCanReceiveTrans walk
            // it in week order.
            m_DayItems = new List<DYSignInUIItems>();
            m_newHeroUnlock.gameObject.SetActive(false);
            InitDayItem();
            ChangeLanguage();
        }

        private void CloseNewHeroUi()
        {
            m_newHeroUnlock.gameObject.SetActive(false);
        }

        private void InitDayItem()
        {
            var items = Global.gApp.gSystemMgr.gSignInMgr.GetCurWeakData();
            var loginTime = Global.gApp.gSystemMgr.gSignInMgr.GetLoginDay();
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Entry i is bound to the child named "day" + (i + 1), so entry 0 uses "day1"; the
                // rewards node needs one such child, holding a DYSignInUIItems, for every entry
                // the manager returns.
                DYSignInUIItems dYSignInUIItems = m_Rewards.rectTransform.Find("day" + (i + 1)).GetComponent<DYSignInUIItems>();
                m_DayItems.Add(dYSignInUIItems);
                dYSignInUIItems.Init(this, item);
                // The entry whose TotalDay equals the login day is selected; for example, a login
                // day of 3 selects the entry with TotalDay 3. If several match, the last one wins;
                // if none match, nothing is selected and both claim buttons do nothing.
                if (item.TotalDay == loginTime)
                {
                    SelectItem(dYSignInUIItems);
                }
            }
        }
        /// <summary>
        /// 领取奖励按钮处理.
        /// </summary>
        private void OnCollect()
        {
            // Order of checks: nothing selected or a locked entry returns silently, and only an
            // open entry that cannot be signed shows tip 1006.
            if (m_SelectItems == null)
            {
                return;
            }

            if (!m_SelectItems.IsOpen())
            {
                return;
            }

            if (m_SelectItems.CanSignin())
            {
                GetReward(m_SelectItems);
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1006);
            }
        }
        /// <summary>
        /// 领取双倍按钮处理.
        /// </summary>
        private void OnCollectDouble()
        {
            if (m_SelectItems == null)
            {
                return;
            }

            if (!m_SelectItems.IsOpen())
            {
                return;
            }

            // Non-ad entries show tip 1007; ad entries whose doubled reward is not available show
            // tip 1006; only an available one starts the ad.
            if (m_SelectItems.IsAdItem())
            {
                if (m_SelectItems.CanSigninAd())
                {
                    TryGetAdReward(m_SelectItems);
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1006);
                }
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1007);
            }
        }

        /// <summary>
        /// 选中的Item.
        /// </summary>
        /// <param name="signInUIItems"></param>
        public void SelectItem(DYSignInUIItems signInUIItems)
        {
            // Every selection change refreshes the buttons, which read the new entry's state.
            m_SelectItems = signInUIItems;
            FreshBtnState();
        }

        /// <summary>
        /// 刷新按钮状态.
        /// </summary>
        private void FreshBtnState()
        {
            // Dimmed buttons stay clickable at alpha 0.7; the handlers repeat the checks. Both
            // button objects need a CanvasGroup, and m_SelectItems must be set.
            if (m_SelectItems.CanSignin())
            {
                m_btn_collect.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
            }
            else
            {
                m_btn_collect.gameObject.GetComponent<CanvasGroup>().alpha = 0.7f;
            }

            // The double button is shown only for ad entries, and its red-dot indicator follows
            // CanSigninAd.
            m_btn_double.gameObject.SetActive(m_SelectItems.IsAdItem());

            if (m_SelectItems.CanSigninAd())
            {
                m_btn_double.gameObject.GetComponent<CanvasGroup>().alpha = 1f;
                m_doubleRP.gameObject.SetActive(true);
            }
            else
            {
                m_btn_double.gameObject.GetComponent<CanvasGroup>().alpha = 0.7f;
                m_doubleRP.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 刷新UI.
        /// </summary>
        private void RefreshUI()
        {
            foreach (var signInItem in m_DayItems)
            {
                // Only the day entries are refreshed here; the button state is left as it was.
                signInItem.FreshUI();
            }
        }

        /// <summary>
        /// Passes the entry's TotalDay to the manager; a null result grants nothing and leaves the
        /// UI unchanged.
        /// </summary>
        public void GetReward(DYSignInUIItems signInItem)
        {
            var item = signInItem.SigninItem;
            var rewardItem = m_SignInMgr.SignIn(signInItem.SignInItemDTO.TotalDay);
            if (rewardItem != null)
            {
                // Only the first reward id is checked, so an entry needs at least one reward; a
                // hero reward shows m_newHeroUnlock instead of the item popup.
                if (Global.gApp.gGameData.ItemDataN.Get(item.Rewards[0]).showtype == DYItemTypeConstVal.Hero)
                {
                    m_newHeroUnlock.gameObject.SetActive(true);
                }
                else
                {
                    var commonUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    commonUI.ShowReward(rewardItem, () =>
                    {
                    });
                }
                // The claimed entry is refreshed before the buttons, so FreshBtnState reads its
                // updated state when it is still selected.
                signInItem.FreshUI();
                FreshBtnState();
            }
        }


        private void TryGetAdReward(DYSignInUIItems signInItem)
        {
            // The reward is requested only when the ad callback reports success; a failed or
            // skipped ad changes nothing.
            Global.gApp.gSdkMgr.ADSdkMgr.WatchAd((bool sucess) =>
            {
                if (sucess)
                {
                    GetAdReward(signInItem);
                }
            }, gameObject, SDK.DYAdClickType.signin);
        }

        /// <summary>
        /// Same flow as GetReward, but through the manager's SignInAd.
        /// </summary>
        private void GetAdReward(DYSignInUIItems signInItem)
        {
            var item = signInItem.SigninItem;
            var rewardItem = m_SignInMgr.SignInAd(signInItem.SignInItemDTO.TotalDay);
            if (rewardItem != null)
            {
                if (Global.gApp.gGameData.ItemDataN.Get(item.Rewards[0]).showtype == DYItemTypeConstVal.Hero)
                {
                    m_newHeroUnlock.gameObject.SetActive(true);
                }
                else
                {
                    var commonUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    commonUI.ShowReward(rewardItem, () =>
                    {
                    });
                }
                signInItem.FreshUI();
                FreshBtnState();
            }
        }

        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            // Called with true to subscribe to DayRefresh and with false to unsubscribe, so the
            // panel follows the day change while it is registered.
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.DayRefresh, RefreshUI, addListener);
        }

        /// <summary>
        /// 获取可领取的那个Item的Transform
        /// </summary>
        /// <returns></returns>
        private Transform GetCanReceiveTrans()
        {
            // Returns the first entry in week order that can be signed, or null when none can.
            foreach (var signInUIItem in m_DayItems)
            {
                if (signInUIItem.CanSignin())
                {
                    return signInUIItem.transform;
                }
            }

            return null;
        }

        #region 元素访问器

        /// <summary>
        /// Read-only accessors for the serialized containers.
        /// </summary>
        public RectTransform_Button_Image_Container CloseBtn { get { return this.m_CloseBtn; } }

		public RectTransform_Container Rewards { get { return this.m_Rewards; } }

		public RectTransform_Container btnNode { get { return this.m_btnNode; } }

		public RectTransform_Button_Image_Container btn_collect { get { return this.m_btn_collect; } }

		public RectTransform_Text_Container txt_claim { get { return this.m_txt_claim; } }

		public RectTransform_Button_Image_Container btn_double { get { return this.m_btn_double; } }

		public RectTransform_Text_Container txt_double { get { return this.m_txt_double; } }

		public RectTransform_Image_Container img_AD { get { return this.m_img_AD; } }

		public RectTransform_Image_Container img_adFreeTag { get { return this.m_img_adFreeTag; } }

		public RectTransform_Image_Container doubleRP { get { return this.m_doubleRP; } }

		public RectTransform_Container newHeroUnlock { get { return this.m_newHeroUnlock; } }

		public RectTransform_Container openNode { get { return this.m_openNode; } }

		public RectTransform_Container HeroIcon { get { return this.m_HeroIcon; } }

		public RectTransform_Button_Image_Container btn_OK { get { return this.m_btn_OK; } }
		#endregion 元素访问器


        #region 元素类型声明
        /// <summary>
        /// Serializable bundles that group a GameObject with its components, set in the inspector
        /// so the code can reach them without GetComponent.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;
            [SerializeField]private Button m_button;
            [SerializeField]private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Button button { get { return m_button; } }

            public Image image { get { return m_image; } }

        }
        
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

        }
        
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            [SerializeField]private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Image image { get { return m_image; } }

        }
        
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            [SerializeField]private Text m_text;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Text text { get { return m_text; } }

        }
        
        #endregion 元素类型声明
    }
}
