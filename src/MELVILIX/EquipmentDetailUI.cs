/*
 * Shows the details of one piece of equipment and lets the player wear it, take it off or open the
 * rank-down screen. UpdateEquip stores the EquipInfo and redraws the icon, name, base attack,
 * campsite bonus, buttons and skill rows. OnShow calls it with the panel's arguments, and the
 * three message handlers call it again with the stored item so the view follows equipment and gold
 * changes. The equip guide moves from step 2 to step 3 on init, and step 3 is removed on release.
 * Skill rows come from a nested pool that clones a template node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace MELVILIX
{
    public class EquipmentDetailUI : DYBaseUI
    {
        ItemIconNode equipmentNode;
        private EquipInfo m_EquipInfo;
        /// <summary>
        /// The go-equip and remove buttons share OnClickRightBtn, which picks its action from the
        /// item's wear state rather than from which button was pressed.
        /// </summary>
        protected override void OnInit()
        {
            m_btn_close.button.AddOnClick(OnCloseDetail);
            m_btn_goEquip.button.AddOnClick(OnClickRightBtn);
            m_right_btn_remove.button.AddOnClick(OnClickRightBtn);
            m_btn_Downgrade.SetOnClick(OnClickDecompose);
            equipmentNode = DYUIResCfg.GetItemIconNode(m_equ_node.rectTransform);

            AddGuid();
            ChangeLanguage();
        }

        public override void OnShow(IEventArgs args)
        {
            // The form carrying an EquipInfo and a flag is tried first; otherwise a lone EquipInfo
            // shows the panel with buttons on. Arguments matching neither leave the panel
            // unchanged.
            if (args.GetValue(out EquipInfo _equipInfo, out bool showBtns))
            {
                UpdateEquip(_equipInfo, showBtns);
            }
            else if (args.GetValue(out _equipInfo))
            {
                UpdateEquip(_equipInfo);
            }
        }

        /// <summary>
        /// Releases the icon node, destroys the skill rows and drops guide step 3, so none of them
        /// outlive the panel.
        /// </summary>
        protected override void OnRelease()
        {
            equipmentNode.ReleaseNode();
            m_skillNode.ReleaseList();
            TryAddEquipGuid();
        }

        /// <summary>
        /// Clears guide step 2 at once, then defers the step-3 decision by 0.3 seconds, so it reads
        /// the go-equip button's visibility after UpdateEquip has had time to set it rather than at
        /// init.
        /// </summary>
        void AddGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.Equip, 2);
            gameObject.AddComponent<DelayCallBack>().SetAction(() =>
            {
                // If the item is already worn, the go-equip button is hidden, so the guide is
                // ended instead of pointing at an invisible button.
                if (m_btn_goEquip.gameObject.activeInHierarchy)
                {
                    Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.Equip, m_btn_goEquip.rectTransform, 3);
                }
                else
                {
                    Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.Equip);
                }
            }, 0.3f, true);
        }

        /// <summary>
        /// All three handlers ignore their arguments and redraw the stored item; these redraws pass
        /// no flag, so isShowBtns takes its default of true.
        /// </summary>
        void EquipMsgOnOffChangeHandler(int pos)
        {
            UpdateEquip(m_EquipInfo);
        }

        void OnGoldChanged(int item, double after)
        {
            UpdateEquip(m_EquipInfo);
        }

        void EquipMsgHandler()
        {
            UpdateEquip(m_EquipInfo);
        }

        /// <summary>
        /// The same call registers or unregisters, depending on isReg, so the subscribe and
        /// unsubscribe sets cannot drift apart.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ReceiveEquipment, EquipMsgHandler, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.EquipmentOnOffChange, EquipMsgOnOffChangeHandler, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.GoldChanged, OnGoldChanged, isReg);
        }

        void TryAddEquipGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.Equip, 3);
        }

        void OnClickDecompose()
        {
            // OpenUI's result is cast to EquipmentRankDown; if the cast yields null, the screen
            // gets no item.
            EquipmentRankDown ui =
                (Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentRankDown)) as EquipmentRankDown;
            if (ui != null)
            {
                ui.ShowEquip(m_EquipInfo);
            }
        }

        private void OnClickRightBtn()
        {
            // Worn items are taken off and others are put on, with a click sound only when
            // equipping; the panel closes either way.
            if (m_EquipInfo.IsWear())
            {
                Global.gApp.gSystemMgr.gEquipMgr.EquipOff(m_EquipInfo);
            }
            else
            {
                Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Equip_Equip_Click, DYAudioType.DYUIAudio, 1f);
                Global.gApp.gSystemMgr.gEquipMgr.EquipOn(m_EquipInfo );
            }
            OnCloseDetail();
        }

        private void OnCloseDetail()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.EquipmentDetailUI);
        }

        /// <summary>
        /// Redraws every part of the panel from equipInfo and keeps it as m_EquipInfo for later
        /// redraws, the button handlers and the rank-down screen.
        /// </summary>
        public void UpdateEquip(EquipInfo equipInfo , bool isShowBtns = true)
        {
            m_EquipInfo = equipInfo;
            ViewHelper.UpdateEquipIcon(equipmentNode, equipInfo);
            m_equ_name.text.text = equipInfo.GetNameFormat();
            m_equ_name.text.color = equipInfo.GetNameColor();

            m_equ_attr.SetText(equipInfo.GetBaseAtkInt());

            // The bonus is a multiplier turned into a percent: 1.25 gives (1.25 - 1) * 100 = 25,
            // shown through tip 3307. A multiplier of 1 or less gives 0 or below and hides the
            // row.
            int attr = EZMath.IDDoubleToInt((Global.gApp.gSystemMgr.gCampsiteMgr.GetEquipmentAttributeBonus() - 1)*100);
            m_att_campskill.SetActive(attr > 0);
            if (attr > 0)
            {
                m_txt_skill.SetTips(3307, attr);
            }

            m_command.gameObject.SetActive(isShowBtns);

            // Downgrade appears only when buttons are shown and the rank is above RankId.Purple.
            m_btn_Downgrade.SetActive(isShowBtns && equipInfo.GetRank() > RankId.Purple);

            UpdateBtns(equipInfo);
            UpdateEquipSkill(equipInfo);
            // Rebuilds layout after the attack text changes, so its rect fits the new text.
            UiTools.LayoutRebuild(m_equ_attr.rectTransform);
        }

        private void UpdateBtns(EquipInfo equipInfo)
        {
            // The two buttons get opposite visibility from the wear state, so only one of go-equip
            // and remove is active.
            m_btn_goEquip.gameObject.SetActive(!equipInfo.IsWear());
            m_right_btn_remove.gameObject.SetActive(equipInfo.IsWear());
        }

        /// <summary>
        /// Recycles the previous skill rows, then takes one per skill, appended in order; the flag
        /// passed to Init is true when the item's rank is below the skill's quality.
        /// </summary>
        private void UpdateEquipSkill(EquipInfo equipInfo)
        {
            m_skillNode.CacheInstanceList();
            foreach (var skill in equipInfo.GetEquipSkills())
            {
                m_skillNode.GetInstance(true).Init(skill, equipInfo.GetRank() < skill.GetQuality());
            }
        }

        /// <summary>
        /// Builds the equipment toggle under m_togglePos, handing it this panel and the given item
        /// IDs.
        /// </summary>
        public void EquipToggle(int[] itemIDs)
        {
            DYUIResCfg.GetEquipToggle(m_togglePos.rectTransform).InitEquipToggle(this, itemIDs);
        }

        #region script generate

        [SerializeField] private RectTransform_Image_Container m_mask;
        [SerializeField] private RectTransform_Text_Container m_tile_txt;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_close;
        [SerializeField] private RectTransform_Container m_equ_node;
        [SerializeField] private RectTransform_Text_Container m_equ_name;
        [SerializeField] private RectTransform_Container m_attr_up_info;
        [SerializeField] private RectTransform_Text_Container m_attr_name;
        [SerializeField] private RectTransform_Text_Container m_equ_attr;
        [SerializeField] private RectTransform_Container m_att_campskill;
        [SerializeField] private RectTransform_Text_Container m_txt_skill;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_Downgrade;
        [SerializeField] private RectTransform_Container m_command;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_goEquip;
        [SerializeField] private RectTransform_Button_Image_Container m_right_btn_remove;
        [SerializeField] private RectTransform_Container m_togglePos;
        [SerializeField] private RectTransform_Container m_skillContent;
        [SerializeField] private RectTransform_EquipmentDetailUI_skillNode_Container m_skillNode;

        public RectTransform_Image_Container mask
        {
            get { return m_mask; }
        }

        public RectTransform_Text_Container tile_txt
        {
            get { return m_tile_txt; }
        }

        public RectTransform_Button_Image_Container btn_close
        {
            get { return m_btn_close; }
        }

        public RectTransform_Container equ_node
        {
            get { return m_equ_node; }
        }

        public RectTransform_Text_Container equ_name
        {
            get { return m_equ_name; }
        }

        public RectTransform_Container attr_up_info
        {
            get { return m_attr_up_info; }
        }

        public RectTransform_Text_Container attr_name
        {
            get { return m_attr_name; }
        }

        public RectTransform_Text_Container equ_attr
        {
            get { return m_equ_attr; }
        }

        public RectTransform_Container att_campskill
        {
            get { return m_att_campskill; }
        }

        public RectTransform_Text_Container txt_skill
        {
            get { return m_txt_skill; }
        }

        public RectTransform_Button_Image_Container btn_Downgrade
        {
            get { return m_btn_Downgrade; }
        }

        public RectTransform_Container command
        {
            get { return m_command; }
        }

        public RectTransform_Button_Image_Container btn_goEquip
        {
            get { return m_btn_goEquip; }
        }

        public RectTransform_Button_Image_Container right_btn_remove
        {
            get { return m_right_btn_remove; }
        }

        public RectTransform_Container togglePos
        {
            get { return m_togglePos; }
        }

        public RectTransform_Container skillContent
        {
            get { return m_skillContent; }
        }

        public RectTransform_EquipmentDetailUI_skillNode_Container skillNode
        {
            get { return m_skillNode; }
        }

        /// <summary>
        /// Destroys the skill rows in use; rows hidden in the pool queue are not reached here.
        /// </summary>
        protected override void OnReleaseList()
        {
            skillNode.ReleaseList();
        }

        /// <summary>
        /// Pools clones of the template m_skillNode: mCachedList holds rows in use and
        /// mCachedInstances holds hidden rows awaiting reuse.
        /// </summary>
        [Serializable]
        public class RectTransform_EquipmentDetailUI_skillNode_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private EquipmentDetailUI_skillNode m_skillNode;
            private Queue<EquipmentDetailUI_skillNode> mCachedInstances = null;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public EquipmentDetailUI_skillNode skillNode
            {
                get { return m_skillNode; }
            }

            public EquipmentDetailUI_skillNode GetInstance(bool ignoreSibling = false)
            {
                EquipmentDetailUI_skillNode resUI = null;
                if (mCachedInstances != null)
                {
                    // Queued rows destroyed meanwhile compare equal to null through Unity's Equals
                    // and are discarded until a live row turns up or the queue empties.
                    while (resUI == null || resUI.Equals(null))
                    {
                        if (mCachedInstances.Count <= 0)
                            break;

                        resUI = mCachedInstances.Dequeue();
                    }
                }

                // A new clone is made and initialized only when no live pooled row exists; reused
                // rows skip InternalInit.
                if (resUI == null || resUI.Equals(null))
                {
                    resUI = UnityEngine.Object.Instantiate<EquipmentDetailUI_skillNode>(m_skillNode);
                    resUI.InternalInit();
                }

                // Copies the template's parent and local transform, so clones lay out like it.
                resUI.transform.SetParent(m_skillNode.transform.parent);
                resUI.transform.localPosition = m_skillNode.transform.localPosition;
                resUI.transform.localRotation = m_skillNode.transform.localRotation;
                resUI.transform.localScale = m_skillNode.transform.localScale;
                // With ignoreSibling false the row is placed just after the template; with true it
                // is appended after all siblings.
                if (!ignoreSibling)
                {
                    resUI.transform.SetSiblingIndex(m_skillNode.transform.GetSiblingIndex() + 1);
                }
                else
                {
                    resUI.transform.SetAsLastSibling();
                }

                resUI.gameObject.SetActive(true);
                mCachedList.Add(resUI);
                return resUI;
            }

            /// <summary>
            /// Rejects null, destroyed or already queued rows with false; otherwise it hides the
            /// row and queues it.
            /// </summary>
            public bool CacheInstance(EquipmentDetailUI_skillNode instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<EquipmentDetailUI_skillNode>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own GameObject, pools every row in the given list, then clears
            /// that list.
            /// </summary>
            public void CacheInstanceList(List<EquipmentDetailUI_skillNode> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }

                instanceList.Clear();
            }

            /// <summary>
            /// Does the same for the in-use list, which UpdateEquipSkill relies on before drawing a
            /// new skill set.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }

                mCachedList.Clear();
            }

            /// <summary>
            /// NonSerialized keeps Unity from saving this public list with the object, so it starts
            /// empty at runtime.
            /// </summary>
            [NonSerialized] public List<EquipmentDetailUI_skillNode> mCachedList = new List<EquipmentDetailUI_skillNode>();

            /// <summary>
            /// Calls InternalRelease and destroys each live row in use, then empties the list.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }

                mCachedList.Clear();
            }
        }

        #endregion
    }
}
