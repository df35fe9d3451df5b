/*
 * Runs the camp talent screen: one row per level from CampsiteTalentLevelMap, each row with a
 * button per talent of that level, plus a tips panel for unlocking the chosen talent and a bar
 * showing the counts of four items. Init stores the camp manager, hides the tips, builds the rows
 * with OnInitUi, refreshes them with OnUpdateUi and fills the item bar. OnInitUi must run before
 * any refresh, because every refresh walks m_AllTalentItem. A talent button calls
 * OpenTalentLevelUpUi, which stores the chosen config in m_CampsiteTalentCfgItem. The cost
 * display, the upgrade click and the exchange list all read that field until CloseTalentLevelUpUi
 * clears it. Item-change and building-state events re-run the row refresh, so locks, grey icons
 * and red dots follow current data.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class CampSkillUI : DYBaseUI
    {
        /// <summary>
        /// 营地管理器
        /// </summary>
        private DataMgr.DYCampsiteMgr m_CampsiteMgr;
        
        /// <summary>
        /// 所有的天赋列表
        /// </summary>
        private List<CampSkillUI_PassItem> m_AllTalentItem;
        
        /// <summary>
        /// 当前页面展示的天赋等级数据
        /// </summary>
        private DYCampsiteTalentCfgItem m_CampsiteTalentCfgItem;
        
        /// <summary>
        /// 当前页面展示的技能位置
        /// </summary>
        private Transform m_CampSkillItemUI;

        /// <summary>
        /// PassScrollNode
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_PassScrollNode;
        /// <summary>
        /// Viewport
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_Viewport;
        /// <summary>
        /// Content
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_Content;
        /// <summary>
        /// PassItem
        /// </summary>
        [SerializeField]
        private RectTransform_CampSkillUI_PassItem_Container m_PassItem;
        /// <summary>
        /// titlebg
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_titlebg;
        /// <summary>
        /// Wood
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Wood;
        /// <summary>
        /// Iron
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Iron;
        /// <summary>
        /// SkillCoreBlue
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_SkillCoreBlue;
        /// <summary>
        /// SkillCoreYellow
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_SkillCoreYellow;
        /// <summary>
        /// btn_back
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_back;
        /// <summary>
        /// TalentTipsNodeMask
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_TalentTipsNodeMask;
        /// <summary>
        /// TalentTipsNode
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_TalentTipsNode;
        /// <summary>
        /// img_tipsBG
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_tipsBG;
        /// <summary>
        /// txt_skillNameTitle
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_skillNameTitle;
        /// <summary>
        /// skillTipsNode
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_skillTipsNode;
        /// <summary>
        /// txt_skillTips
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_skillTips;
        /// <summary>
        /// btnNode
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_btnNode;
        /// <summary>
        /// btn_upgrade
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_BtnUpgrade;
        /// <summary>
        /// overPrice
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_OverPrice;
        /// <summary>
        /// img_itemNeed
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_itemNeed;
        /// <summary>
        /// Init
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            // The manager is stored first because OnInitUi, OnUpdateUi and the tips logic all read
            // it.
            m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
            base.Init(name, info);
            ChangeLanguage();
            // The tips panel starts hidden; only OpenTalentLevelUpUi shows it.
            m_TalentTipsNode.gameObject.SetActive(false);
            // Rows must exist before OnUpdateUi iterates m_AllTalentItem. The list stays empty
            // when the level map has no entries.
            OnInitUi();
            OnUpdateUi();
            // Called here with its default arguments; the same method is also the ItemChanged
            // handler registered in RegEvent.
            UpdateCurrencyBarUi();
        }
        /// <summary>
        /// InitOnceInfo
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();


            m_btn_back.SetOnClick(TouchClose);
            // The mask starts hidden and is shown together with the tips; clicking the mask closes
            // them.
            m_TalentTipsNodeMask.gameObject.SetActive(false);
            m_TalentTipsNodeMask.SetOnClick(CloseTalentLevelUpUi);
            m_BtnUpgrade.SetOnClick(OnBtnUpgrade);
            Wood.SetOnClick(OnBtnWood);
            Iron.SetOnClick(OnBtnIron);
            SkillCoreBlue.SetOnClick(OnBtnSkillCoreBlue);
            SkillCoreYellow.SetOnClick(OnBtnSkillCoreYellow);
        }

        private void OnInitUi()
        {
            //初始化天赋列表
            var curLv = m_CampsiteMgr.GetMainHomeLv();
            // Capacity equals the number of map entries. The loop asks for levels 1 to Count by
            // number rather than walking the map's keys; a row whose level has no entry hides
            // itself in its OnInit.
            m_AllTalentItem = new List<CampSkillUI_PassItem>(Global.gApp.gGameData.CampsiteTalentLevelMap.Count);
            for (int i = 1; i <= Global.gApp.gGameData.CampsiteTalentLevelMap.Count; i++)
            {
                //更新单行天赋数据
                var item = PassItem.GetInstance();
                // GetInstance clones the template next to it, then OnInit moves the row to first
                // sibling. After the loop, level Count is first and level 1 is last.
                item.OnInit(m_CampsiteMgr, this, i);
                m_AllTalentItem.Add(item);
            }
            //调整滚动到合适的位置
            PassItem.gameObject.SetActive(true);
            // The template row itself stays active and is moved above every row, with its own
            // background hidden.
            PassItem.rectTransform.SetAsFirstSibling();
            PassItem.PassItem.PassItemBg.SetActive(false);
            // The layout is rebuilt now so that the content height read on the next line already
            // includes every new row.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_Content.rectTransform);
            // Places the content by the main home level: y = content height − curLv × row height −
            // half a row height. With content 2000, rows 200 and curLv 3 this gives 2000 − 600 −
            // 100 = 1300.
            m_Content.rectTransform.localPosition = new Vector3(m_Content.rectTransform.localPosition.x, m_Content.rectTransform.rect.height - curLv * PassItem.rectTransform.rect.height - PassItem.rectTransform.rect.height/2, m_Content.rectTransform.localPosition.z);
        }
        
        private void OnUpdateUi()
        {
            //刷新天赋列表
            for (int i = 0; i < m_AllTalentItem.Count; i++)
            {
                // Each row re-reads the main home level and refreshes its markers and its talent
                // nodes.
                m_AllTalentItem[i].OnUpdateUi();
            }
        }

        /// <summary>
        /// Called from a talent node's click with the node's row, the node's own transform and its
        /// config. A null config leaves the screen unchanged.
        /// </summary>
        public void OpenTalentLevelUpUi(CampSkillUI_PassItem campSkillUI, Transform campSkillItemUI, DYCampsiteTalentCfgItem campsiteTalentCfgItem)
        {
            if (campsiteTalentCfgItem == null)
            {
                return;
            }
            // Kept as the parent for the unlock effect played in OnBtnUpgrade.
            m_CampSkillItemUI = campSkillItemUI;
            m_TalentTipsNode.gameObject.SetActive(true);
            // Set before UpdateTalentLevelUpUi runs, because that method reads this field rather
            // than the argument.
            m_CampsiteTalentCfgItem = campsiteTalentCfgItem;
            //标题
            m_txt_skillNameTitle.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(campsiteTalentCfgItem.name));
            //描述
            m_txt_skillTips.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(campsiteTalentCfgItem.desc));
            //消耗资源消息
            var icon = DYUIResCfg.GetWeaponIcon(Global.gApp.gGameData.ItemDataN.Get(EZMath.IDDoubleToInt(m_CampsiteTalentCfgItem.item[0])));
            // The icon comes from the first id in the item array, which is the same id whose count
            // UpdateTalentLevelUpUi shows.
            m_img_itemNeed.SetSprite(LoadSprite(icon), false);
            UpdateTalentLevelUpUi();
            //变化位置
            var posOffset = m_Content.rectTransform.rect.height - campsiteTalentCfgItem.level * PassItem.rectTransform.rect.height - PassItem.rectTransform.rect.height / 2;
            // posOffset, on the line above, is the row offset for the talent's level, computed as
            // in OnInitUi. posMax is content height minus viewport height, and the next line caps
            // posOffset at it. With content 2000, viewport 800 and rows 200, a level 3 talent
            // gives 1300, which is capped to 1200.
            var posMax = m_Content.rectTransform.rect.height - m_Viewport.rectTransform.rect.height;
            posOffset = posOffset < posMax ? posOffset : posMax;
            // The content moves only in two cases: the row's y is below content y plus 20% of the
            // viewport height, or the row's y plus 40% of a row height is above content y plus the
            // full viewport height. Otherwise the scroll stays as it is.
            if (campSkillUI.transform.localPosition.y < m_Content.rectTransform.localPosition.y + m_Viewport.rectTransform.rect.height * 0.2)
            {
                m_Content.rectTransform.localPosition = new Vector3(m_Content.rectTransform.localPosition.x, posOffset, m_Content.rectTransform.localPosition.z);
            } else if (campSkillUI.transform.localPosition.y + PassItem.rectTransform.rect.height * 0.4 > m_Content.rectTransform.localPosition.y + m_Viewport.rectTransform.rect.height)
            {
                m_Content.rectTransform.localPosition = new Vector3(m_Content.rectTransform.localPosition.x, posOffset, m_Content.rectTransform.localPosition.z);
            }
            //阻挡位置适配
            m_TalentTipsNodeMask.gameObject.SetActive(true);
            // The tips are placed at the world position of the clicked node.
            m_TalentTipsNode.rectTransform.position = campSkillItemUI.position;
            // Layouts are rebuilt from the innermost node outward, so each parent is sized from
            // children whose text was just set.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_skillTipsNode.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_img_tipsBG.rectTransform);
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_TalentTipsNode.rectTransform);
        }

        private void CloseTalentLevelUpUi()
        {
            // Clearing the selection makes OnBtnUpgrade return early and GetExchangeItems return
            // an empty list.
            m_TalentTipsNodeMask.gameObject.SetActive(false);
            m_TalentTipsNode.gameObject.SetActive(false);
            m_CampsiteTalentCfgItem = null;
        }
        
        /// <summary>
        /// Needs a selected talent, since it dereferences m_CampsiteTalentCfgItem. The item array
        /// holds id and count pairs, and only the first pair is shown. The count turns red when the
        /// owned amount is below it, for example 12 owned of 30 needed.
        /// </summary>
        public void UpdateTalentLevelUpUi()
        {
            var itemId = EZMath.IDDoubleToInt(m_CampsiteTalentCfgItem.item[0]);
            var itemCount = m_CampsiteTalentCfgItem.item[1];
            var myOwnCount = Global.gApp.gGameItemFactory.GetItemCount(itemId);
            m_OverPrice.SetTextColor(myOwnCount >= itemCount ? DYColorUtil.Common : DYColorUtil.RedColor);
            m_OverPrice.SetText("X" + itemCount.ToString());
            var curLv = m_CampsiteMgr.GetMainHomeLv();
            // The upgrade buttons show only when the manager has no unlocked talent for this id
            // and the main home level has reached the talent's level. A level 5 talent with main
            // home at 4 hides them, and so does a talent that is already unlocked.
            m_btnNode.gameObject.SetActive(m_CampsiteMgr.GetCampsiteTalentById(m_CampsiteTalentCfgItem.id) == null && curLv >= m_CampsiteTalentCfgItem.level);
        }

        private void OnBtnUpgrade()
        {
            if (m_CampsiteTalentCfgItem == null)
            {
                return;
            }

            // Asks the manager to unlock the selected talent and branches on the returned code.
            var ret = m_CampsiteMgr.UnLockNewTalent(m_CampsiteTalentCfgItem.id);
            if (ret == 0)
            {
                // On code 0, the unlock effect plays on the clicked node. Then every row and the
                // tips panel refresh, so greys, red dots and the button state follow the new data.
                UiTools.GetEffect("PrefabsN/Effect/UI/UI_yingdijineng_jiesuo", m_CampSkillItemUI, 42);
                OnUpdateUi();
                UpdateTalentLevelUpUi();
                return;
            }
            else if (ret == -3)
            {
                // A result of -3 leaves the screen unchanged.
                return;
            }
            else if (ret == -4)
            {
                // A result of -4 opens the exchange dialog for the missing items, with
                // UpdateTalentLevelUpUi handed over as its callback. Any other code falls through
                // with no action.
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CurrencyExchangeUI) as CurrencyExchangeUI;
                ui.DiamondsForItems(GetExchangeItems(), 50, UpdateTalentLevelUpUi);
            }
        }
        
        private void OnBtnWood()
        {
            // Each of the four currency buttons opens the item description for the id whose count
            // it shows in UpdateCurrencyBarUi.
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            ui.ShowDes(4001);//木
        }
        
        private void OnBtnIron()
        {
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            ui.ShowDes(4002);//铁
        }

        
        private void OnBtnSkillCoreBlue()
        {
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            ui.ShowDes(4003);//蓝
        }
        
        private void OnBtnSkillCoreYellow()
        {
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI;
            ui.ShowDes(4004);//黄
        }

        /// <summary>
        /// For each id and count pair in the cost array, lists how many of that item are still
        /// missing and skips items already covered. For example, need 30 and own 12 gives a
        /// difference of −18, so an entry for 18 is added. Empty when nothing is selected or
        /// nothing is short.
        /// </summary>
        private List<DYItemDTO> GetExchangeItems()
        {
            var items = new List<DYItemDTO>();
            if (m_CampsiteTalentCfgItem == null)
            {
                return items;
            }

            if (m_CampsiteTalentCfgItem.item.Length != 0)
            {
                for (int i = 0; i < m_CampsiteTalentCfgItem.item.Length; i += 2)
                {
                    var itemId = EZMath.IDDoubleToInt(m_CampsiteTalentCfgItem.item[i]);
                    var differenceValue = Global.gApp.gGameItemFactory.GetItemCount(itemId) - m_CampsiteTalentCfgItem.item[i + 1];
                    if (differenceValue < 0)
                    {
                        var item = DYItemDTO.CreateItemDto(itemId, Math.Abs(differenceValue), 47);
                        items.Add(item);
                    }
                }
            }
            return items;
        }
        
        protected override void RegEvent(bool addListener)
        {
            // The addListener flag decides whether the handlers below are added or removed.
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CampsiteBuildingStateChange, OnCampsiteBuildingStateChange, addListener);
            // The three parameters of UpdateCurrencyBarUi match the ItemChanged payload, and their
            // defaults let Init call it with no arguments.
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, UpdateCurrencyBarUi, addListener);
        }

        private void OnCampsiteBuildingStateChange()
        {
            OnUpdateUi();
        }

        
        /// <summary>
        /// Refreshes all rows first, since owned counts drive each node's red dot. It then writes
        /// the formatted count of each of the four items into the Text on a child named value under
        /// its button, so each button needs that child.
        /// </summary>
        public void UpdateCurrencyBarUi(int itemId = 0, double oriVal = 0, double curValue = 0)
        {
            OnUpdateUi();
            Wood.rectTransform.Find("value").gameObject.GetComponent<Text>().text = UiTools.FormateMoney(Global.gApp.gGameItemFactory.GetItemCount(4001));
            Iron.rectTransform.Find("value").gameObject.GetComponent<Text>().text = UiTools.FormateMoney(Global.gApp.gGameItemFactory.GetItemCount(4002));
            SkillCoreBlue.rectTransform.Find("value").gameObject.GetComponent<Text>().text = UiTools.FormateMoney(Global.gApp.gGameItemFactory.GetItemCount(4003));
            SkillCoreYellow.rectTransform.Find("value").gameObject.GetComponent<Text>().text = UiTools.FormateMoney(Global.gApp.gGameItemFactory.GetItemCount(4004));
        }
        
        /// <summary>
        /// PassScrollNode
        /// </summary>
        public RectTransform_Image_Container PassScrollNode
        {
            get { return m_PassScrollNode; }
        }
        /// <summary>
        /// Viewport
        /// </summary>
        public RectTransform_Image_Container Viewport
        {
            get { return m_Viewport; }
        }
        /// <summary>
        /// Content
        /// </summary>
        public RectTransform_Container Content
        {
            get { return m_Content; }
        }
        /// <summary>
        /// PassItem
        /// </summary>
        public RectTransform_CampSkillUI_PassItem_Container PassItem
        {
            get { return m_PassItem; }
        }
        /// <summary>
        /// titlebg
        /// </summary>
        public RectTransform_Image_Container titlebg
        {
            get { return m_titlebg; }
        }
        /// <summary>
        /// Wood
        /// </summary>
        public RectTransform_Button_Image_Container Wood
        {
            get { return m_Wood; }
        }
        /// <summary>
        /// Iron
        /// </summary>
        public RectTransform_Button_Image_Container Iron
        {
            get { return m_Iron; }
        }
        /// <summary>
        /// SkillCoreBlue
        /// </summary>
        public RectTransform_Button_Image_Container SkillCoreBlue
        {
            get { return m_SkillCoreBlue; }
        }
        /// <summary>
        /// SkillCoreYellow
        /// </summary>
        public RectTransform_Button_Image_Container SkillCoreYellow
        {
            get { return m_SkillCoreYellow; }
        }
        /// <summary>
        /// btn_back
        /// </summary>
        public RectTransform_Button_Image_Container btn_back
        {
            get { return m_btn_back; }
        }
        /// <summary>
        /// TalentTipsNodeMask
        /// </summary>
        public RectTransform_Button_Image_Container TalentTipsNodeMask
        {
            get { return m_TalentTipsNodeMask; }
        }
        /// <summary>
        /// TalentTipsNode
        /// </summary>
        public RectTransform_Container TalentTipsNode
        {
            get { return m_TalentTipsNode; }
        }
        /// <summary>
        /// img_tipsBG
        /// </summary>
        public RectTransform_Image_Container img_tipsBG
        {
            get { return m_img_tipsBG; }
        }
        /// <summary>
        /// txt_skillNameTitle
        /// </summary>
        public RectTransform_Text_Container txt_skillNameTitle
        {
            get { return m_txt_skillNameTitle; }
        }
        /// <summary>
        /// skillTipsNode
        /// </summary>
        public RectTransform_Container skillTipsNode
        {
            get { return m_skillTipsNode; }
        }
        /// <summary>
        /// txt_skillTips
        /// </summary>
        public RectTransform_Text_Container txt_skillTips
        {
            get { return m_txt_skillTips; }
        }
        /// <summary>
        /// BtnNode
        /// </summary>
        public RectTransform_Container btnNode
        {
            get { return m_btnNode; }
        }
        /// <summary>
        /// btn_upgrade
        /// </summary>
        public RectTransform_Button_Image_Container BtnUpgrade
        {
            get { return m_BtnUpgrade; }
        }
        /// <summary>
        /// overPrice
        /// </summary>
        public RectTransform_Text_Container OverPrice
        {
            get { return m_OverPrice; }
        }
        /// <summary>
        /// img_itemNeed
        /// </summary>
        public RectTransform_Image_Container img_itemNeed
        {
            get { return m_img_itemNeed; }
        }
        
        /// <summary>
        /// RectTransform_CampSkillUI_PassItem_Container
        /// </summary>
        [Serializable]
        public class RectTransform_CampSkillUI_PassItem_Container
        {
            /// <summary>
            /// gameObject
            /// </summary>
            [SerializeField]
            private GameObject m_GameObject;
            /// <summary>
            /// rectTransform
            /// </summary>
            [SerializeField]
            private RectTransform m_rectTransform;
            /// <summary>
            /// PassItem
            /// </summary>
            [SerializeField]
            private CampSkillUI_PassItem m_PassItem;

            /// <summary>
            /// Queue of rows handed back through CacheInstance. It is created on first use and
            /// stays null until something is cached.
            /// </summary>
            Queue<CampSkillUI_PassItem> mCachedInstances;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public CampSkillUI_PassItem PassItem
            {
                get { return m_PassItem; }
            }

            /// <summary>
            /// The loop dequeues until it reaches a live instance or empties the queue. Unity's
            /// overloaded equality makes destroyed objects compare equal to null, which is why
            /// Equals(null) is checked as well. If no usable cached row is found, the template is
            /// cloned.
            /// </summary>
            public CampSkillUI_PassItem GetInstance()
            {
                CampSkillUI_PassItem instance = null;

                if (null != mCachedInstances)
                {
                    for (; (null == instance || instance.Equals(null)) && mCachedInstances.Count > 0; instance = mCachedInstances.Dequeue()) { }
                }

                if (null == instance || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_PassItem);
                }

                var mytf = m_PassItem.transform;
                var otf = instance.transform;

                // The instance takes the template's parent and local position, rotation and scale,
                // and is placed right after the template.
                otf.SetParent(mytf.parent);
                otf.localPosition = mytf.localPosition;
                otf.localRotation = mytf.localRotation;
                otf.localScale = mytf.localScale;
                otf.SetSiblingIndex(mytf.GetSiblingIndex() + 1);

                return instance;
            }

            /// <summary>
            /// Returns false for null or destroyed instances and for ones already queued, so this
            /// method never queues an instance twice. Otherwise it hides the instance and queues
            /// it.
            /// </summary>
            public bool CacheInstance(CampSkillUI_PassItem instance)
            {
                if (null == instance || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<CampSkillUI_PassItem>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);

                mCachedInstances.Enqueue(instance);

                return true;
            }

            public void CacheInstanceList(List<CampSkillUI_PassItem> instanceList)
            {
                // Also hides the template, then queues every listed instance and empties the
                // caller's list.
                gameObject.SetActive(false);

                foreach (var v in instanceList)
                {
                    CacheInstance(v);
                }
                instanceList.Clear();
            }
        }
    }
}
