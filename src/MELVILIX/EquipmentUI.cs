/*
 * Drives a character screen with two tabs: an equipment tab showing five worn slots, a filterable
 * list of unworn gear and a fuse list, and a robot tab showing configured slots and every robot.
 * ShowTab is the hub. It records mTab, toggles both tabs' widgets, releases the other tab's pooled
 * items and rebuilds the active tab, so message handlers first check mTab and skip work for the
 * hidden tab. Both tabs share the hero model, its weapon and armband models, and the attack
 * readout, which AtkChangeEffect animates from m_LastTotalAtk to the current value. OnShow runs
 * ShowTab before AddGuid because the guide targets are looked up in the lists ShowTab has just
 * filled.
 */
using MELVILIX.DataMgr;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public partial class EquipmentUI:DYBaseUI
    {
        #region EquipUi

        /// <summary>
        /// Maps slot keys 1 to 5 to the head, body, leg, feet and left-arm slot widgets. The key is
        /// also the position passed to GetEquipByPos and the pos carried by EquipmentOnOffChange
        /// messages. The map is empty until InitRoleEquipNodes runs on the equipment tab.
        /// </summary>
        private readonly Dictionary<int, EquipSlotLogic> m_EquippedDic = new Dictionary<int, EquipSlotLogic>();
        private readonly List<EquipmentUI_equip_item> mEquipList = new List<EquipmentUI_equip_item>();
        /// <summary>
        /// Recycles list rows: Init gives it the equip_item template's rect and a factory that
        /// draws rows from the equip_item pool, and UpdateEquipList feeds it one EquipInfo per
        /// unworn item.
        /// </summary>
        private readonly VirtualList mVirtualList = new VirtualList();
        /// <summary>
        /// Filter tab index, 0 for all and 1 to 5 for a single filter. It persists across tab
        /// switches and is passed to both GetEquipAll and GetEquipPlan.
        /// </summary>
        private int mPos;
        private RectTransform_Container[] equipViewRoots;

        private DYEquipmentMgr mEquipMgr
        {
            get { return Global.gApp.gSystemMgr.gEquipMgr; }
        }

        /// <summary>
        /// Each filter button's lambda closes over its own constant index. The factory passes true,
        /// so pooled rows are appended as last siblings instead of placed right after the template.
        /// </summary>
        private void OnInitEquip()
        {
            btn_equip.SetOnClick(OnClickEquip);
            btn_fuse.SetOnClick(OnClickFuse);
            btn_all.SetOnClick(()=>OnClickFilterTab(0));
            btn_equip1.SetOnClick(()=>OnClickFilterTab(1));
            btn_equip2.SetOnClick(()=>OnClickFilterTab(2));
            btn_equip3.SetOnClick(()=>OnClickFilterTab(3));
            btn_equip4.SetOnClick(()=>OnClickFilterTab(4));
            btn_equip5.SetOnClick(()=>OnClickFilterTab(5));
            mVirtualList.Init(equip_item.rectTransform, () => equip_item.GetInstance(true));
        }

        /// <summary>
        /// Tears down the slot widgets from a previous showing before building the five new ones,
        /// because Add throws on a key that is still present and the old widgets would otherwise
        /// stay on screen. Runs on every switch to the equipment tab.
        /// </summary>
        private void InitRoleEquipNodes()
        {
            foreach (var slot in m_EquippedDic.Values)
            {
                slot.OnHide();
                slot.DestroyUi();
            }
            m_EquippedDic.Clear();
            m_EquippedDic.Add(1, new EquipSlotLogic(1, m_head_eq.rectTransform));
            m_EquippedDic.Add(2, new EquipSlotLogic(2, m_body_eq.rectTransform));
            m_EquippedDic.Add(3, new EquipSlotLogic(3, m_leg_eq.rectTransform));
            m_EquippedDic.Add(4, new EquipSlotLogic(4, m_feet_eq.rectTransform));
            m_EquippedDic.Add(5, new EquipSlotLogic(5, m_leftArm_eq.rectTransform));
        }

        /// <summary>
        /// Equipment guide target: the first row in ViewList order whose item can be equipped.
        /// Returns null when no visible row qualifies, including when the list is empty.
        /// </summary>
        private RectTransform GetEquipGuidTsf()
        {
            foreach (var view in mVirtualList.ViewList)
            {
                var item = (EquipmentUI_equip_item)view;
                if (item.IsCanEquip())
                {
                    return item.GetTsf();
                }
            }
          return null;
        }

        /// <summary>
        /// Full equipment-tab refresh for messages that can change worn items, owned items or fuse
        /// state. It is ignored while the robot tab is shown because that tab has released the
        /// equipment widgets.
        /// </summary>
        private void UpdateEquipmentView()
        {
            if (mTab != Tab.Equip)
            {
                return;
            }
            // Slots are refreshed first; UpdateEquipmentSlots also rebuilds the armband, which
            // depends on the position-5 item.
            UpdateEquipmentSlots();
            m_fuse_red.SetActive(mEquipMgr.HasRedTips());
            UpdateFilterTab();
            UpdateEquipListNormal();
        }

        /// <summary>
        /// Gives each slot the item worn at its key, which may be null for an empty position, then
        /// rebuilds the armband model because position 5 drives it.
        /// </summary>
        private void UpdateEquipmentSlots()
        {
            foreach (var slot in m_EquippedDic)
            {
                slot.Value.OnShow(mEquipMgr.GetEquipByPos(slot.Key));
            }
            UpdateArmbandShow();
        }

        /// <summary>
        /// Handles EquipmentOnOffChange for one position; pos must be a key from 1 to 5 or the
        /// dictionary indexer throws. The slot's own handler runs before the full refresh, and the
        /// attack readout is then animated from its previous value.
        /// </summary>
        private void EquipMsgOnOffChangeHandler(int pos)
        {
            if (mTab != Tab.Equip)
            {
                return;
            }
            m_EquippedDic[pos].OnOffChangeHandler();
            UpdateEquipmentView();
            AtkChangeEffect();
        }

        /// <summary>
        /// Switches to the equipment tab only when the unlock check passes. btn_equip_lock also
        /// routes here, so the check runs for the locked button too.
        /// </summary>
        private void OnClickEquip()
        {
            if (mEquipMgr.IsUnlocked(true))
            {
                ShowTab(Tab.Equip);
            }
        }

        /// <summary>
        /// Updates only the filter highlight and the list; the worn slots do not depend on the
        /// filter.
        /// </summary>
        private void OnClickFilterTab(int pos)
        {
           mPos=pos;
           UpdateFilterTab();
           UpdateEquipListNormal();
        }

        private void UpdateFilterTab()
        {
            choose_all.SetActive(mPos==0);
            choose_equip1.SetActive(mPos==1);
            choose_equip2.SetActive(mPos==2);
            choose_equip3.SetActive(mPos==3);
            choose_equip4.SetActive(mPos==4);
            choose_equip5.SetActive(mPos==5);
        }

        /// <summary>
        /// Queries items for the current filter in the default equipment order, then forces a
        /// layout rebuild so the list container resizes to the new rows.
        /// </summary>
        private void UpdateEquipListNormal()
        {
            var equipAll = mEquipMgr.GetEquipAll(mPos, SortFunc.EquipMainDefault);
            UpdateEquipList(equipAll);
            UiTools.LayoutRebuild(equip_list.rectTransform);
        }

        private void UpdateEquipList(List<EquipInfo> equipAll)
        {
            mEquipList.Clear();
            // Returns every handed-out row to the pool before the data is cleared, so rows drawn
            // next by the virtual list's factory are reused instead of cloned.
            equip_item.CacheInstanceList();
            mVirtualList.ClearElementData();
            foreach (var item in equipAll)
            {
                // Worn items are shown in the slots, so the list leaves them out; for example, 10
                // items with 3 worn give 7 rows.
                if (item.IsWear())
                {
                    continue;
                }
                mVirtualList.PushElementData(item);
            }
            mVirtualList.UpdateList();
            // The fuse list is rebuilt from scratch with the same filter, and each entry gets a
            // pooled node. The divider shows only when at least one entry exists.
            prop_node.CacheInstanceList();
            var list = mEquipMgr.GetEquipPlan(mPos, SortFunc.PropFuseDefault,false);
            foreach (var info in list)
            {
                prop_node.GetInstance(true).OnShow(info);
            }
            lineImg.SetActive(list.Count > 0);
        }

        /// <summary>
        /// Opens the fuse screen, then calls TouchClose.
        /// </summary>
        private void OnClickFuse()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentFuse);
            TouchClose();
        }

        /// <summary>
        /// Tears down everything the equipment tab built; it is called on a switch to the robot tab
        /// and from Release. StopAllCoroutines also stops a pending UpdateRolePos started by
        /// UpdateHeroView.
        /// </summary>
        private void ReleaseEquip()
        {
            mVirtualList.Release();
            StopAllCoroutines();
            equip_item.ReleaseList();
            mEquipList.Clear();
            foreach (var slot in m_EquippedDic.Values)
            {
                slot.OnHide();
                slot.DestroyUi();
            }
            m_EquippedDic.Clear();
        }
        #endregion

        #region RobotUi
        private DYRobotMgr mRobotMgr
        {
            get { return Global.gApp.gSystemMgr.gRobotMgr; }
        }
        /// <summary>
        /// Robot rows currently shown, in creation order, for GetRobotGuidTsf. It is cleared
        /// whenever the pool is recycled, so it never holds parked rows.
        /// </summary>
        private readonly List<EquipmentUI_petitem> mRobotList = new List<EquipmentUI_petitem>();

        /// <summary>
        /// The normal and the locked robot button both go through OnClickRobot, so the unlock check
        /// decides the outcome. The locked equipment button is wired here in the same way, to
        /// OnClickEquip.
        /// </summary>
        private void OnInitRobot()
        {
            btn_robot.SetOnClick(OnClickRobot);
            btn_robot_lock.SetOnClick(OnClickRobot);
            btn_equip_lock.SetOnClick(OnClickEquip);
        }

        private void OnClickRobot()
        {
            if (mRobotMgr.IsUnlocked(true))
            {
                ShowTab(Tab.Robot);
            }
        }

        /// <summary>
        /// Full robot-tab rebuild; the slots and the list are recreated on each call rather than
        /// updated in place.
        /// </summary>
        private void UpdateRobot()
        {
            SetMenuTab(6);
            UpdateRobotSlot();
            UpdateRobotList();
        }

        /// <summary>
        /// Creates one slot icon per entry of the ROBOT_SLOTS_UNLOCK config value. Each entry is
        /// converted to an int and passed to Init as the diamond amount, together with the slot
        /// index and its anchor. With four entries, indexes 0 to 3 get robot_1_root to
        /// robot_4_root; a fifth entry would get a null anchor from GetSlotRoot.
        /// </summary>
        private void UpdateRobotSlot()
        {
            robot_icon.CacheInstanceList();
            var unlockSlot = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.ROBOT_SLOTS_UNLOCK);
            for (int i = 0; i < unlockSlot.contents.Length; i++)
            {
                // Convert.ToInt32 throws if an entry cannot be read as an integer.
                var diamond = Convert.ToInt32(unlockSlot.contents[i]);
                var type = Global.gApp.gSystemMgr.gRobotMgr.GetSlotCombatType(i);
                var petIcon = robot_icon.GetInstance(true);
                petIcon.Init(i,diamond,GetSlotRoot(i));
                petIcon.OnShow(type);
            }
        }
        
        /// <summary>
        /// Parks all robot rows, then creates one per robot in the default robot order. model_root
        /// is passed to each row's OnShow.
        /// </summary>
        private void UpdateRobotList()
        {
            mRobotList.Clear();
            petitem.CacheInstanceList();
            var robotAll = mRobotMgr.GetRobotAll(SortFunc.RobotDefault);
            foreach (var info in robotAll)
            {
                var item = petitem.GetInstance(true);
                item.OnShow(info,model_root.transform);
                mRobotList.Add(item);
            }
        }

        /// <summary>
        /// Guide target for the robot tab: the first row in list order whose robot can join combat.
        /// Returns null when none can, or when switching to the equipment tab has emptied the list.
        /// </summary>
        private RectTransform GetRobotGuidTsf()
        {
            foreach (var item in mRobotList)
            {
                if (item.IsAbleToCombat())
                {
                    return item.GetGuideTsf();
                }
            }
            return null;
        }
        /// <summary>
        /// Maps a slot index to its anchor; only 0 to 3 have one.
        /// </summary>
        private Transform GetSlotRoot(int index)
        {
            switch (index)
            {
                case 0:
                    return robot_1_root.rectTransform;
                case 1:
                    return robot_2_root.rectTransform;
                case 2:
                    return robot_3_root.rectTransform;
                case 3:
                    return robot_4_root.rectTransform;
                default:
                    return null;
            }
        }

        /// <summary>
        /// RobotInfoChange also triggers UpdateHeroView and UpdateRedNotice. This handler adds the
        /// robot-tab rebuild, and only while that tab is shown.
        /// </summary>
        private void OnRobotInfoChangeMsg()
        {
            if (mTab != Tab.Robot)
            {
                return;
            }
            UpdateRobot();
        }

        /// <summary>
        /// Both arguments are ignored: any diamond change redraws the robot slots, which show
        /// diamond amounts, and the robot rows while the robot tab is shown. Unlike UpdateRobot, it
        /// does not call SetMenuTab.
        /// </summary>
        private void OnDiamondChanged(int type, double c)
        {
            if (mTab == Tab.Robot)
            {
                UpdateRobotSlot();
                UpdateRobotList();
            }
        }

        /// <summary>
        /// Clears the row list before destroying the rows, so GetRobotGuidTsf cannot return a
        /// destroyed row.
        /// </summary>
        private void ReleaseRobot()
        {
            mRobotList.Clear();
            robot_icon.ReleaseList();
            petitem.ReleaseList();
        }
        
        #endregion
        
        #region 公共部分
        /// <summary>
        /// Which half of the screen is active; Equip is the default value of mTab.
        /// </summary>
        public enum Tab
        {
            Equip,
            Robot,
        }

        /// <summary>
        /// Current tab. After OnInit only ShowTab writes it, and handlers read it to skip work for
        /// the hidden tab.
        /// </summary>
        private Tab mTab;
        /// <summary>
        /// Hero models by hero id. UpdateHeroView clears it on every miss, so it holds at most one
        /// model.
        /// </summary>
        private readonly Dictionary<int, GameObject> mHeroCache = new Dictionary<int, GameObject>();
        /// <summary>
        /// Weapon models attached under the hero's weapon_bip node. Every entry is destroyed on a
        /// weapon cache miss and in ReleaseRole.
        /// </summary>
        private readonly Dictionary<int, GameObject> mWeaponCache = new Dictionary<int, GameObject>();
        /// <summary>
        /// Armband model built from the position-5 item; each UpdateArmbandShow call destroys it
        /// and may rebuild it.
        /// </summary>
        private GameObject m_ArmbandObj;

        private DYHeroMgr mHeroMgr
        {
            get { return Global.gApp.gSystemMgr.gHeroMgr; }
        }

        /// <summary>
        /// The drag component, when one is found, is pointed at the hero root. The initial tab
        /// becomes Robot when equipment is still locked or the robot guide matches; otherwise mTab
        /// keeps its default Equip.
        /// </summary>
        protected override void OnInit()
        {
            btn_role.SetOnClick(OnClickChangeRole);
            img_directions.SetOnClick(OnClickPowerNotice);
            var slideF = gameObject.GetComponentInChildren<DragRoleModel>();
            if (slideF)
            {
                slideF.m_MainNode = m_HeroRoot.transform;
            }
            OnInitRobot();
            OnInitEquip();
            if (!mEquipMgr.IsUnlocked(false) || Global.gApp.gSystemMgr.gGuideMgr.MatchGuid(DYGuidType.Robot))
            {
                mTab = Tab.Robot;
            }
            img_directions.SetActive(true);
        }

        /// <summary>
        /// Registers when isReg is true and unregisters when false, so one list serves both and
        /// stays symmetric. RobotInfoChange is bound to three handlers. EquipChange only updates
        /// the red dots, while ReceiveEquipment, EquipmentRankDown and EquipmentChange refresh the
        /// whole equipment tab.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            RegUIEvent(MsgIds.EquipWeaponChanged, UpdateHeroView,isReg);
            RegUIEvent(MsgIds.HeroDataChange, UpdateHeroView, isReg);
            RegUIEvent(MsgIds.RobotInfoChange, UpdateHeroView, isReg);
            RegUIEvent<int,double>(MsgIds.DiamondChanged, OnDiamondChanged, isReg);
            RegUIEvent(MsgIds.RobotInfoChange, UpdateRedNotice, isReg);
            RegUIEvent(MsgIds.EquipChange, UpdateRedNotice, isReg);
            RegUIEvent(MsgIds.RolePowerChangeNotice, OnRolePowerChange, isReg);
            RegUIEvent(MsgIds.ReceiveEquipment, UpdateEquipmentView, isReg);
            RegUIEvent<int>(MsgIds.EquipmentOnOffChange, EquipMsgOnOffChangeHandler, isReg);
            RegUIEvent(MsgIds.EquipmentRankDown, UpdateEquipmentView, isReg);
            RegUIEvent(MsgIds.EquipmentChange, UpdateEquipmentView, isReg);
            RegUIEvent(MsgIds.RobotInfoChange, OnRobotInfoChangeMsg, isReg);
        }

        /// <summary>
        /// Shows the remembered tab, then the hero model, then the guides; AddGuid comes last so
        /// its targets already exist.
        /// </summary>
        public override void OnShow(IEventArgs a)
        {
            ShowTab(mTab);
            UpdateHeroView();
            AddGuid();
        }

        /// <summary>
        /// Toggles both tabs' widgets together so only the chosen tab's panels are active. For each
        /// feature, the lock button and the normal button are shown in opposite states.
        /// </summary>
        public void ShowTab(Tab tab)
        {
            mTab = tab;
            btn_robot.SetActive(mRobotMgr.IsUnlocked(false));
            select_eq.SetActive(tab == Tab.Equip);
            equip_icon_root.SetActive(tab == Tab.Equip);
            equip_view.SetActive(tab == Tab.Equip);
            Totalequip.SetActive(tab == Tab.Equip);

            btn_robot_lock.SetActive(!mRobotMgr.IsUnlocked(false));
            robot_arrow.SetActive(mRobotMgr.HasPromoteTips());
            btn_equip.SetActive(mEquipMgr.IsUnlocked(false));
            select_ro.SetActive(tab == Tab.Robot);
            robot_icon_root.SetActive(tab == Tab.Robot);
            robot_view.SetActive(tab == Tab.Robot);
            Totalrobot.SetActive(tab == Tab.Robot);

            btn_equip_lock.SetActive(!mEquipMgr.IsUnlocked(false));
            // mTab is already assigned, so the refresh methods below pass their tab check.
            if (mTab == Tab.Robot)
            {
                ReleaseEquip();
                UpdateRobot();
            }
            else
            {
                ReleaseRobot();
                InitRoleEquipNodes();
                IDelayEvent delayEvent;
                // Pops delayed event 3 if one is queued. An EquipChangeEvent opens the change
                // popup and refreshes only the slots. A popped event of another type is dropped,
                // and the normal refresh runs.
                if (Global.gApp.gDelayEvent.PopEvent(3, out delayEvent))
                {
                    EquipChangeEvent evt = delayEvent as EquipChangeEvent;
                    if (evt != null)
                    {
                        Global.gApp.gUiMgr.OpenUI<List<EquipInfo>>(DYUICfg.EquipmentChange, evt.GetEquipInfos());
                        UpdateEquipmentSlots();
                    }
                    else
                    {
                        UpdateEquipmentView();
                        AtkChangeEffect();
                    }
                }
                else
                {
                    UpdateEquipmentView();
                    AtkChangeEffect();
                }
            }
            UpdateRedNotice();
        }

        /// <summary>
        /// The new-robot badge takes precedence: the red dot shows only when there is no new tip.
        /// The equipment badge is always hidden, and the quipped marker shows whenever
        /// GetRecommendEquip(0) returns an item.
        /// </summary>
        private void UpdateRedNotice()
        {
            bool hasNew = mRobotMgr.HasNewTips();
            
            bool hasRed = mRobotMgr.HasRedTips();
            robotnew.gameObject.SetActive(hasNew);
            btn_robotred.gameObject.SetActive(!hasNew & hasRed);

            var equip = mEquipMgr.GetRecommendEquip(0);
            equipnew.gameObject.SetActive(false);
            quipped.gameObject.SetActive(equip != null);

            //判断有无提升需求
            robot_arrow.SetActive(mRobotMgr.HasPromoteTips());
        }

        /// <summary>
        /// Replaces the guide targets: the entries registered under 1 are removed, and new ones
        /// under 2 point at the current rows. Either target may be null when the other tab is shown
        /// or no row qualifies.
        /// </summary>
        private void AddGuid()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.Equip, 1);
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.Robot, 1);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.Robot, GetRobotGuidTsf(), 2);
            Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.Equip, GetEquipGuidTsf(), 2);
        }

        /// <summary>
        /// When delayed event 8 is a power change, the readout starts from the power before the
        /// change so the tween covers the whole step; for example, a previous 900 and a current
        /// 1000 tween from 900 to 1000. A popped event of another type is dropped.
        /// </summary>
        private void OnRolePowerChange()
        {
            IDelayEvent delayEvent;
            if (Global.gApp.gDelayEvent.PopEvent(8, out delayEvent))
            {
                PlayerPowerChangeEvent evt = delayEvent as PlayerPowerChangeEvent;
                if (evt != null)
                {
                    m_LastTotalAtk = evt.GetPowerPrev();
                    AtkChangeEffect();
                }
            }
        }

        /// <summary>
        /// Keeps one hero model. On a cache miss, such as the first showing or a hero switch, every
        /// cached model is destroyed and the current hero is loaded under m_HeroRoot.
        /// </summary>
        private void UpdateHeroView()
        {
            int heroId = mHeroMgr.GetCurFightHero();
            GameObject heroObject;
            if (!mHeroCache.TryGetValue(heroId,out heroObject))
            {
                foreach (var hero in mHeroCache.Values)
                {
                    Destroy(hero);
                }
                mHeroCache.Clear();
                heroObject = UiTools.GetHeroForUI(heroId, m_HeroRoot.transform);
                mHeroCache.Add(heroId,heroObject);
            }
            // A weapon is attached only when the hero model has a weapon_bip child; a model
            // without one shows no weapon.
            var weaponBip = heroObject.transform.Find("weapon_bip");
            if (weaponBip)
            {
                var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
                GameObject weaponObj;
                if (!mWeaponCache.TryGetValue(weapon.Id,out weaponObj))
                {
                    foreach (var w in mWeaponCache.Values)
                    {
                        Destroy(w);
                    }
                    mWeaponCache.Clear();
                    weaponObj = UiTools.GetWeaponForUI(weapon.Id,weaponBip);
                    mWeaponCache.Add(heroId, weaponObj);
                }
            }

            m_btn_rolenew.gameObject.SetActive(mHeroMgr.IsExistNewHero());
            // Aligns the hero with the sole image once the frame has ended.
            StartCoroutine(UpdateRolePos());
            // On the first showing, ShowTab's armband pass finds no cached hero and skips, so this
            // call is the one that builds the armband.
            UpdateArmbandShow();
            AtkChangeEffect();
            UiTools.AdaptParticlesLayer(heroObject, 35, false);
        }

        /// <summary>
        /// Always destroys the previous armband first. It then builds nothing when position 5 is
        /// empty, the current hero has no cached model, or the item's ShowModel is empty. The
        /// parent is the first EquipBip under the hero, or null when there is none.
        /// </summary>
        private void UpdateArmbandShow()
        {
            if (m_ArmbandObj != null)
            {
                Destroy(m_ArmbandObj);
                m_ArmbandObj = null;
            }
            var info = mEquipMgr.GetEquipByPos(5);
            if (info == null)
            {
                return;
            }
            var heroId= mHeroMgr.GetCurFightHero();
            GameObject heroObject;
            if (!mHeroCache.TryGetValue(heroId, out heroObject))
            {
                return;
            }
            if (info.GetEquipItem().ShowModel.Equals(string.Empty))
                return;
            Transform parent = heroObject.gameObject.GetComponentInChildren<EquipBip>()?.transform;
            m_ArmbandObj=UiTools.GetArmbandForUI(info.GetEquipItem().ShowModel, parent);
        }

        /// <summary>
        /// Waits for the end of the frame so the sole image has its laid-out position, then moves
        /// the hero root to that y and z while keeping the hero's x.
        /// </summary>
        private IEnumerator UpdateRolePos()
        {
            yield return new WaitForEndOfFrame();
            var pos = m_HeroRoot.transform.position;
            pos.y = m_heroSoleImg.gameObject.transform.position.y;
            pos.z = m_heroSoleImg.gameObject.transform.position.z;
            m_HeroRoot.gameObject.transform.position = pos;
        }

        /// <summary>
        /// Hides the hero model while the hero screen is open and shows it again from that screen's
        /// close callback. If the opened UI is not a HeroUI, nothing is hidden.
        /// </summary>
        private void OnClickChangeRole()
        {
            var heroUi = Global.gApp.gUiMgr.OpenUI(DYUICfg.HeroUI) as HeroUI;
            if (heroUi != null)
            {
                m_HeroRoot.SetActive(false);
                heroUi.SetCloseCallback(()=>m_HeroRoot.SetActive(true));
            }
        }

        /// <summary>
        /// Shows the power tip using text id 1282, filled with the base attack formatted as money
        /// and the attack addition rate converted to an int.
        /// </summary>
        private void OnClickPowerNotice()
        {
            UiTools.ShowTipNode(m_directionsBox.gameObject,false);
            var attr=Global.gApp.gSystemMgr.gPlayerAttrMgr;
            double num = attr.GetAttrBaseValue(AttrType.Attack);
            var attack = EZMath.IDDoubleToInt(attr.GetAtkAdditionRate());
            m_Box_txt.SetTips(1282, UiTools.FormateMoney(num), attack);
        }
        /// <summary>
        /// Attack value last displayed; 0 or less means nothing has been shown yet.
        /// </summary>
        private double m_LastTotalAtk;
        /// <summary>
        /// UpdateAttachment runs first so that GetAttrValue reflects current attachments.
        /// </summary>
        private void AtkChangeEffect()
        {
           Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();
           double value = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Attack);
           // On the first call, previous equals current, so there is no tween and no arrow.
           if (m_LastTotalAtk <= 0)
           {
               m_LastTotalAtk = value;
           }
           // Compares truncated values. For example, 1200 to 1350 tweens over 0.6 seconds, while
           // 100.2 to 100.7 writes 100.7 directly and hides both arrows.
           if ((int)value != (int)m_LastTotalAtk)
           {
               UiTools.TweenFromTo((int)m_LastTotalAtk, (int)value, 0.6f, delegate (int atkVal)
               {
                  this.m_atk_txt.text.SetTips(52102, UiTools.FormateMoneyUP(atkVal));
               });
           }
           else
           {
               m_atk_txt.text.SetTips(52102, UiTools.FormateMoneyUP(value));
               m_img_up.SetActive(false);
               m_img_down.SetActive(false);
           }   
           // The arrows compare the untruncated doubles, so a rise within the same integer, such
           // as 100.2 to 100.7, still shows the up arrow.
           if (value > m_LastTotalAtk)
           {
               m_img_up.SetActive(true);
               m_img_down.SetActive(false);
               UiTools.PlayDOTweenAnim(m_img_up.gameObject, 0f);
               UiTools.PlayDOTweenAnim(m_atk_txt.gameObject, 0f);
           }
           else if(value < m_LastTotalAtk)
           {
               m_img_down.SetActive(true);
               m_img_up.SetActive(false);
               UiTools.PlayDOTweenAnim(m_img_down.gameObject, 0f);
               UiTools.PlayDOTweenAnim(m_atk_txt.gameObject, 0f);
           }
           // Stored so the next call animates from this value.
           m_LastTotalAtk = value;
        }

         /// <summary>
         /// Destroys every hero and weapon model built by UpdateHeroView.
         /// </summary>
         private void ReleaseRole()
         {
             foreach (var hero in mHeroCache.Values)
             {
                 Destroy(hero);
             }
             mHeroCache.Clear();
             foreach (var w in mWeaponCache.Values)
             {
                 Destroy(w);
             }
             mWeaponCache.Clear();
         }

         /// <summary>
         /// Releases the role models and both tabs' pooled items before the base release. Each
         /// release clears its own collections, so a tab already released by a tab switch has
         /// nothing left to destroy here.
         /// </summary>
         public override void Release()
         {
             ReleaseRole();
             ReleaseEquip();
             ReleaseRobot();
             base.Release();
         }
         #endregion
    }
}
