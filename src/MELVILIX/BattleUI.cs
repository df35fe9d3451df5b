/*
 * Drives the in-battle HUD. Init wires buttons and sets starting values, and RegEvent subscribes
 * handlers to messages from the global dispatcher. Most handlers rewrite one widget group: hearts,
 * clip count, experience bar, countdown, boss HP bar, prop arrows or damage tips. Update runs the
 * frame-based parts: the experience bar catch-up, a half-second kill-count refresh and the
 * Shock-mode rank count-down. Floating damage tips come from a fixed ring of pooled nodes that is
 * reused instead of growing, while hearts and prop arrows are drawn from the pools declared in the
 * partial class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MainApp;
using Spine.Unity;
using UnityEngine.Events;
using DG.Tweening;

namespace MELVILIX {
    public partial class BattleUI : DYBaseUI {
        /// <summary>
        /// Created in Init from this transform and destroyed in Release, so Release assumes Init
        /// has run.
        /// </summary>
        BattleAttrUiMgr m_BattleAttrUiMgr;
        /// <summary>
        /// RectTransform of the Canvas that encloses DynamicNode, captured in OnInit; OnPropFly
        /// maps a prop's world position into it.
        /// </summary>
        RectTransform mPropRect;
        /// <summary>
        /// Fetched last in Init. If the object has no Animator this stays null, and PlayUIShow and
        /// PlayUIUnShow then do nothing, callbacks included.
        /// </summary>
        Animator m_Animator;

        protected override void OnInit() {
            mPropRect = m_DynamicNode.rectTransform.GetComponentInParent<Canvas>().rectTransform();
        }

        /// <summary>
        /// The steps build state that later handlers depend on: the prop-arrow dictionary and the
        /// damage-tip ring must exist before arrow or hit messages arrive, and each widget gets a
        /// starting value before the first message replaces it.
        /// </summary>
        public override void Init(string name, WndUICfg info) {
            base.Init(name, info);
            m_pause.button.onClick.AddListener(OpenPauseUI);
            GameAdapterUtils.AdaptSmarIsland(m_topUi.rectTransform);

            InitTryRobotBtn();
            OnInitBattlePropArrowUI();

            m_DebugNode.gameObject.SetActive(false);
            if (MainUtils.IsDebugOpen()) {
                m_DebugNode.gameObject.SetActive(true);
                m_CitiaoBtn.button.onClick.AddListener(TestAddCiTiao);
            }

            m_BattleAttrUiMgr = new BattleAttrUiMgr(transform, this);

            CacheTips();

            // A ratio of 1 sets the reload fill to 0.
            ReloadGunClip(1);
            // Shows the pass time limit until the first countdown message arrives.
            BattleCountDown(Global.gApp.CurBattleScene.PassInfo.GetTimeLimit());

            m_survive.SetActive(false);
            m_box_num.SetText(0);

            ChangeLanguage();
            // m_CurShowLvl starts at 0, so level 1 counts as a level change: both bars are set to
            // 0, the text reads 0% and the level reads 1.
            GainExp(1, 0, 1);

            // PvP widgets stay hidden unless the pass is Shock, in which case InitShock shows its
            // own subset.
            m_PvpNode.SetActive(false);
            m_PvpTime.SetActive(false);
            if (m_BattleScene.PassInfo.GetPassType() == DataMgr.PassType.Shock) {
                InitShock();
            }

            m_Animator = gameObject.GetComponent<Animator>();
        }

        /// <summary>
        /// Adds every handler when addListener is true and removes the same set when it is false,
        /// so a new handler must be listed here to be both registered and removed. Shock handlers
        /// are included for every pass type.
        /// </summary>
        protected override void RegEvent(bool addListener) {
            base.RegEvent(addListener);
            Global.gApp.gMsgDispatcher.RegEvent<double, double>(MsgIds.HeroHpChange, HeroHpChanged, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<double, double>(MsgIds.HeroMaxHpChange, HeroMaxHpChanged, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, int>(MsgIds.WeaponClipChanged, WeaponClipChanged, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, float, float>(MsgIds.GainExp, GainExp, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BattleCountDown, BattleCountDown, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<float>(MsgIds.ReloadGunClipRatio, ReloadGunClip, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<DYAIMonster, DYAtkBullet, double>(MsgIds.MonsterOnHitDamage, MonsterOnHitDamage, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<DYAIMonster>(MsgIds.MonsterBeheadedKill, MonsterBeheadedKill, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<DYAIMonster>(MsgIds.MonsterBossAppear, AddBossHpView, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.MonsterRemoveHp, RemoveBossHpView, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, float>(MsgIds.MonsterHpChanged, SetHpProgress, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<float, float>(MsgIds.BattleCameraPosChange, OnBattleCameraPosChange, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, int, int>(MsgIds.UpdatePropArrowState, OnUpdatePropArrowState, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, DYBattleBaseProp>(MsgIds.UpdatePointArrowAngle, OnUpdatePropArrowAngleChange, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.RobotTrialPop, OnTryRobot, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<float>(MsgIds.MonsterGroupBornUpdate, OnMonsterGroupBorn, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.PropItemAdd, OnPropItemAdd, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<DYBattleBaseProp>(MsgIds.PropItemFly, OnPropFly, addListener);
            RegEventShock(addListener);
        }

        /// <summary>
        /// Parks the active prop arrows before destroying the attribute manager and running the
        /// base release.
        /// </summary>
        public override void Release() {
            OnReleaseBattlePropArrowUI();
            m_BattleAttrUiMgr.Destroy();
            base.Release();
        }

        void Update() {
            UpdateExp();
            UpdateStateBar();
            ShockUpdate();

        }

        void OpenPauseUI() {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.BattlePause);
        }

        readonly int m_TryRobotId = PribeLorConstVal.TrialRobotId;

        /// <summary>
        /// Shows the trial button with its click handler only while the trial robot pet is locked;
        /// otherwise it hides the button and adds no handler.
        /// </summary>
        void InitTryRobotBtn() {
            if (!Global.gApp.gSystemMgr.gRobotMgr.PetUnlocked(m_TryRobotId)) {
                m_expRobot.gameObject.SetActive(true);
                m_expRobot.button.onClick.AddListener(OnTryRobot);
            }
            else {
                m_expRobot.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Hides the button and drops its handlers once the trial pet is already present in the
        /// battle.
        /// </summary>
        public void ResetTryRobotId() {
            if (Global.gApp.CurBattleScene.PlayerMgr.PetMgr.GetPet(m_TryRobotId) != null) {
                m_expRobot.gameObject.SetActive(false);
                m_expRobot.button.onClick.RemoveAllListeners();
            }
        }

        public RectTransform GetHPNode() {
            return m_HPNode.rectTransform;
        }

        /// <summary>
        /// Opens the trial dialog and hands it OnTryRobotImp, which adds the pet and hides the
        /// button, as the success callback.
        /// </summary>
        void OnTryRobot() {
            FightTryExpRobot ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.FightTryExpRobot) as FightTryExpRobot;
            ui.SetAdSucessCallBack(OnTryRobotImp, m_TryRobotId);
        }

        void OnTryRobotImp() {
            Global.gApp.CurBattleScene.PlayerMgr.PetMgr.AddPet(m_TryRobotId);
            m_expRobot.gameObject.SetActive(false);
        }

        /// <summary>
        /// Example: remainSec 2.3 shows the group, writes 2 and sets the fill to 1 - 0.3 = 0.7,
        /// while remainSec 0.6 hides the group and sets the fill to 0.
        /// </summary>
        void OnMonsterGroupBorn(float remainSec) {
            m_survive.SetActive(remainSec >= 1);
            m_survive_remain.SetText((int)remainSec);
            m_countdownpro.image.fillAmount = remainSec >= 1 ? 1f - remainSec % 1 : 0;
        }

        void OnPropItemAdd() { m_box_num.SetText(m_BattleScene.BattlePropMgr.GetItemPropCount()); }

        /// <summary>
        /// Animates a collected prop into the item box. It moves onto Unity's UI layer (5), shrinks
        /// to 0.3 and is reparented under DynamicNode at its matching UI position, then tweens to
        /// the box icon over 0.4 s. On completion its scale is restored, it moves under the global
        /// bullet node and AddRes is called.
        /// </summary>
        void OnPropFly(DYBattleBaseProp prop) {
            var propTsf = prop.transform;
            propTsf.gameObject.SetLayer(5);
            prop.SetScaleFactor(0.3f);
            propTsf.SetParent(m_DynamicNode.rectTransform);
            propTsf.localPosition = UiTools.WorldToRectPos(propTsf.gameObject, propTsf.position, mPropRect);
            propTsf.DOMove(m_box_icon.rectTransform.position, 0.4f).OnComplete(() => {
                prop.SetScaleFactor(1);
                propTsf.SetParent(Global.gApp.gBulletNode.transform);
                prop.AddRes();
            });
        }

        /// <summary>
        /// Reads the current scene on every access instead of caching it.
        /// </summary>
        private BattleScene m_BattleScene { get { return Global.gApp.CurBattleScene; } }

        /// <summary>
        /// Debug-only: parses the input text and passes positive values to the scene's CiTiaoMgr,
        /// while zero, negative or unparsable input is only logged.
        /// </summary>
        void TestAddCiTiao() {
            if (MainUtils.IsDebugOpen()) {
                int testVal = 0;
                Global.gApp.TryIntParse(m_CiTiaoText.inputField.text, out testVal);
                if (testVal > 0) {
                    Global.gApp.CurBattleScene.CiTiaoMgr.TestAddCitiao(testVal);
                }

                Debug.LogWarning("add citiao " + testVal);
            }
        }

        void HeroHpChanged(double maxHp, double curHp) {
            CalcHeart(maxHp, curHp);
        }

        void HeroMaxHpChanged(double maxHp, double curHp) {
            CalcHeart(maxHp, curHp);
        }

        /// <summary>
        /// Hearts currently drawn, in display order.
        /// </summary>
        List<BattleUI_HeartItem> m_HpHearts = new List<BattleUI_HeartItem>();

        /// <summary>
        /// Rebuilds only when the max HP converted by IDDoubleToInt differs from the heart count.
        /// All current hearts are parked and intMaxHp fresh ones are taken, each moved last so they
        /// stay in order; a converted max of 0 leaves no hearts.
        /// </summary>
        void CalcHeart(double maxHp, double curHp) {
            int intMaxHp = maxHp.IDDoubleToInt();
            if (m_HpHearts.Count != intMaxHp) {
                foreach (var o in m_HpHearts) { m_HeartItem.CacheInstance(o); }
                m_HpHearts.Clear();
                for (int i = 0; i < intMaxHp; i++) {
                    var instance = m_HeartItem.GetInstance();
                    instance.gameObject.SetActive(true);
                    instance.transform.SetAsLastSibling();
                    m_HpHearts.Add(instance);
                }
            }

            // Heart i is filled with curHp - i, which Image.fillAmount clamps to 0..1; with 4
            // hearts and curHp 2.5 the fills are 1, 1, 0.5 and 0.
            for (int i = 0; i < m_HpHearts.Count; i++) { m_HpHearts[i].heart.image.fillAmount = (float)(curHp - i); }
        }

        /// <summary>
        /// Example: consume 3 of max 30 shows 27/30 and 27.
        /// </summary>
        void WeaponClipChanged(int consume, int max) {
            m_txt_clipNum.text.text = (max - consume).ToString() + "/" + max.ToString();
            m_txt_clipNum1.text.text = (max - consume).ToString();
        }

        /// <summary>
        /// Level shown last, 0 until the first GainExp.
        /// </summary>
        int m_CurShowLvl;

        /// <summary>
        /// Within one level only the target bar jumps, and the displayed bar catches up in
        /// UpdateExp. On a level change both bars are set directly, because UpdateExp only raises
        /// the displayed bar and could not lower it to the new level's smaller fill. The percentage
        /// is truncated, so 0.456 shows 45%.
        /// </summary>
        void GainExp(int showLv, float curExp, float needExt) {
            if (showLv == m_CurShowLvl) {
                m_LvProgressadvance.image.fillAmount = 1f * curExp / needExt;
            }
            else {
                m_LvProgressadvance.image.fillAmount = 1f * curExp / needExt;
                m_LvProgress.image.fillAmount = 1f * curExp / needExt;
            }

            m_percentage_text.text.text = String.Format("{0}%", (int)(curExp / needExt * 100));
            m_lv_text.text.text = showLv.ToString();
            m_CurShowLvl = showLv;
        }

        /// <summary>
        /// Raises the displayed fill by 0.3 per second and clamps it at the target, so an
        /// empty-to-full catch-up takes about 3.3 s.
        /// </summary>
        void UpdateExp() {
            if (m_LvProgress.image.fillAmount < m_LvProgressadvance.image.fillAmount) {
                m_LvProgress.image.fillAmount += Time.deltaTime * 0.3f;
                if (m_LvProgress.image.fillAmount > m_LvProgressadvance.image.fillAmount) {
                    m_LvProgress.image.fillAmount = m_LvProgressadvance.image.fillAmount;
                }
            }
        }

        /// <summary>
        /// Starts above 0.5, so the kill count is written on the first frame and, because 1.1 minus
        /// 0.5 is still above 0.5, on the second frame too.
        /// </summary>
        float m_TimerStateTick = 1.1f;

        /// <summary>
        /// Subtracting 0.5 instead of resetting keeps the overshoot, so refreshes stay on a
        /// half-second rhythm.
        /// </summary>
        void UpdateStateBar() {
            m_TimerStateTick += Time.deltaTime;
            if (m_TimerStateTick > 0.5f) {
                m_TimerStateTick -= 0.5f;
                m_kill_num.SetText(m_BattleScene.WaveMgr.GetKilledMonsterCount());
            }
        }

        /// <summary>
        /// Seconds value of the previous countdown message, -1 before the first, so the first call
        /// never restarts the digit animation.
        /// </summary>
        int RecordLeftScond = -1;

        /// <summary>
        /// Example: 125 splits into 2 and 5. From 10 seconds left down to 1, the big digit shows
        /// the seconds and its animation restarts whenever the value drops below the previous one;
        /// at 0 that block is skipped.
        /// </summary>
        void BattleCountDown(int time) {
            int mm = time / 60;
            int ss = time % 60;
            m_txt_timeleft_mm.text.text = NumberString.GetTimeNumberString(mm);
            m_txt_timeleft_ss.text.text = NumberString.GetTimeNumberString(ss);
            if (time <= 10 && ss <= 10 && ss > 0) {
                if (ss < RecordLeftScond) {
                    m_txt_timeleft10.gameObject.GetComponent<Animator>().Play("1098", 0, 0f);
                }

                m_txt_timeleft10.text.text = ss.ToString();
                m_txt_timeleft10.gameObject.SetActive(true);
            }

            RecordLeftScond = ss;

            m_Pvp_num.SetText(String.Format("{0} s\"", time));
        }

        void ReloadGunClip(float ratio) {
            m_img_reclip.image.fillAmount = 1f - ratio;
        }

        void OnBattleCameraPosChange(float param1, float param2) {
            m_reclipNode.rectTransform.localPosition = new Vector3(
                m_reclipNode.rectTransform.localPosition.x, param2, m_reclipNode.rectTransform.localPosition.z);
        }

        public void SetVisible(bool isVisible) {
            m_DynamicNode.SetActive(isVisible);
            m_StaticNode.SetActive(isVisible);
            m_TipsNode.SetActive(isVisible);
        }

        /// <summary>
        /// Enables the Animator only for the 0.6 s hide clip; a DelayCallBack component added on
        /// each call then disables the Animator and runs the callback.
        /// </summary>
        public void PlayUIUnShow(Action callBack = null) {
            if (m_Animator != null) {
                m_Animator.enabled = true;
                m_Animator.Play("BUI_unshow");
                gameObject.AddComponent<DelayCallBack>().SetAction(() => {
                    m_Animator.enabled = false;
                    callBack?.Invoke();
                }, 0.6f);
            }
        }

        /// <summary>
        /// Works like PlayUIUnShow, but activates DynamicNode first so it is visible during the
        /// show clip.
        /// </summary>
        public void PlayUIShow(Action callBack = null) {
            if (m_Animator != null) {
                m_Animator.enabled = true;
                m_Animator.Play("BUI_show");
                m_DynamicNode.SetActive(true);
                gameObject.AddComponent<DelayCallBack>().SetAction(() => {
                    m_Animator.enabled = false;
                    callBack?.Invoke();
                }, 0.6f);
            }
        }

        public void SetDynamicNodeVisible(bool enable) {
            m_DynamicNode.SetActive(enable);
        }

        public void AddMask() { AddTouchMask(); }

        public void RemoveMask() { RemoveTouchMask(); }

        #region debug回合销毁

        /// <summary>
        /// Destroys every instance handed out by the four pools.
        /// </summary>
        protected override void OnReleaseList() {
            AIDamage.ReleaseList();
            HeartItem.ReleaseList();
            PropArrowPoint.ReleaseList();
            skill.ReleaseList();
        }

        #endregion

        #region 飘字处理

        /// <summary>
        /// Builds a doubly linked chain of MaxDamageTips + 1 = 21 tips: a head plus 20 appended
        /// after it, with the tail's NextNode null. GetInstance activates each clone, so each is
        /// hidden again until it shows itself.
        /// </summary>
        void CacheTips() {
            AIDamage.gameObject.SetActive(false);
            m_HeadNode = AIDamage.GetInstance();
            m_HeadNode.gameObject.SetActive(false);
            var temp = m_HeadNode;
            for (int i = 0; i < MaxDamageTips; i++) {
                var instance = AIDamage.GetInstance();
                instance.gameObject.SetActive(false);
                temp.NextNode = instance;
                instance.PreNode = temp;
                temp = instance;
                temp.NextNode = null;
            }

            m_TailNode = temp;
        }

        /// <summary>
        /// Only hides the tip; it stays in the ring and is reused in turn.
        /// </summary>
        public void CacheTipsInstance(BattleUI_AIDamage battleUI_AIDamage) {
            battleUI_AIDamage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Takes the oldest tip from the head and moves it to the tail, so the ring never grows. A
        /// 22nd request reuses the first tip handed out, whether or not it has finished. The step
        /// needs at least two nodes, which CacheTips provides.
        /// </summary>
        BattleUI_AIDamage GetTips() {
            var head = m_HeadNode;
            m_HeadNode = m_HeadNode.NextNode;
            m_HeadNode.PreNode = null;
            ChangeTailNode(head);
            return head;
        }

        /// <summary>
        /// Appends newNode after the current tail and makes it the new tail.
        /// </summary>
        void ChangeTailNode(BattleUI_AIDamage newNode) {
            newNode.PreNode = m_TailNode;
            m_TailNode.NextNode = newNode;
            m_TailNode = newNode;
            m_TailNode.NextNode = null;
        }

        /// <summary>
        /// Number of tips appended after the head; the ring holds one more.
        /// </summary>
        static int MaxDamageTips = 20;
        BattleUI_AIDamage m_HeadNode;
        BattleUI_AIDamage m_TailNode;

        //使用过的飘字不再销毁，都循环复用
        protected virtual void MonsterOnHitDamage(DYAIMonster monster, DYAtkBullet dYAtkBullet, double damage) {
            // A tip is taken even when no branch below matches, so a damage type other than the
            // three listed uses a ring slot without initializing it. A null bullet is treated as
            // Type1.
            var tip = GetTips();
            if (dYAtkBullet == null || dYAtkBullet.AtkData.DamageType == DamageType.Type1)
                tip.InitDamageType1(this, monster, damage);
            else if (dYAtkBullet.AtkData.DamageType == DamageType.Type2)
                tip.InitDamageType2(this, monster, damage);
            else if (dYAtkBullet.AtkData.DamageType == DamageType.Type3)
                tip.InitDamageType3(this, monster, damage);
        }

        protected virtual void MonsterBeheadedKill(DYAIMonster monster) {
            var tip = GetTips();
            tip.InitBeheadedKill(this, monster);
        }

        #endregion

        #region 血条控制

        private Dictionary<int, DYAIMonster> mMonsterDic = new Dictionary<int, DYAIMonster>(); //屏幕内所有的boss

        /// <summary>
        /// Guid keys keep each boss once; a repeated appear message only re-runs the selection.
        /// </summary>
        void AddBossHpView(DYAIMonster aiMonster) {
            if (!mMonsterDic.ContainsKey(aiMonster.GetGuid())) {
                mMonsterDic.Add(aiMonster.GetGuid(), aiMonster);
            }

            UpdateBossHp();
        }

        DYAIMonster mActiveMonster;

        /// <summary>
        /// Picks the tracked boss with the lowest HP percent and keeps the earlier one on ties;
        /// with bosses at 0.8 and 0.3, the 0.3 one is shown.
        /// </summary>
        void UpdateBossHp() {
            mActiveMonster = null;
            foreach (var m in mMonsterDic.Values) {
                mActiveMonster = mActiveMonster == null ? m : mActiveMonster;
                if (m.GetHpPercent() < mActiveMonster.GetHpPercent()) {
                    mActiveMonster = m;
                }
            }

            if (mActiveMonster != null) {
                m_BossHpNode.gameObject.SetActive(true);
                m_BossName.text.text = UiTools.Localize(mActiveMonster.MonsterItem.nameID);
                m_hpprogress.image.fillAmount = mActiveMonster.GetHpPercent();
            }
            else {
                m_BossHpNode.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Updates the bar only for the selected boss; a hit on another boss does not reselect,
        /// even if that boss drops lower. Unity's bool conversion also treats a destroyed selected
        /// boss as absent.
        /// </summary>
        void SetHpProgress(int guid, float progress) {
            if (mActiveMonster && mActiveMonster.GetGuid() == guid) {
                m_hpprogress.image.fillAmount = progress;
            }
        }

        /// <summary>
        /// Unknown guids are ignored; removing a tracked boss reselects one or hides the bar.
        /// </summary>
        void RemoveBossHpView(int bossGuid) {
            if (mMonsterDic.ContainsKey(bossGuid)) {
                mMonsterDic.Remove(bossGuid);
                UpdateBossHp();
            }
        }

        #endregion

        #region 道具飞行箭头

        Dictionary<int, BattleUI_PropArrowPoint>
            m_AllPropArrowPoints; // key:propGuid ,道具实例唯一guid；PropArrowPointItem箭头节点

        /// <summary>
        /// 初始化道具飞行箭头
        /// </summary>
        void OnInitBattlePropArrowUI() {
            // Hides the template and creates the guid-to-arrow map. Release and both arrow
            // handlers use the map without a null check, so this must run first.
            PropArrowPoint.gameObject.SetActive(false);
            m_AllPropArrowPoints = new Dictionary<int, BattleUI_PropArrowPoint>(2);
        }

        /// <summary>
        /// 释放道具飞行箭头
        /// </summary>
        void OnReleaseBattlePropArrowUI() {
            // Parks each tracked arrow in the pool and forgets all guids.
            foreach (var item in m_AllPropArrowPoints) {
                PropArrowPoint.CacheInstance(item.Value);
            }

            m_AllPropArrowPoints.Clear();
        }

        /// <summary>
        /// 更新道具飞行箭头
        /// </summary>
        void OnUpdatePropArrowState(int state, int propGuid, int dropType) {
            // Shock passes show no prop arrows.
            if (Global.gApp.CurBattleScene.PassInfo.GetPassType() == DataMgr.PassType.Shock) {
                return;
            }

            // Dictionary.Add throws when propGuid already has an arrow, so a second create message
            // for the same guid is not tolerated.
            if (state == 1) {
                //创建
                var propArrowPointItem = PropArrowPoint.GetInstance();
                propArrowPointItem.OnInit(this, dropType);
                m_AllPropArrowPoints.Add(propGuid, propArrowPointItem);
            }
            else {
                // Any state other than 1 removes the arrow; unknown guids are ignored.
                if (m_AllPropArrowPoints.ContainsKey(propGuid)) {
                    PropArrowPoint.CacheInstance(m_AllPropArrowPoints[propGuid]);
                    m_AllPropArrowPoints.Remove(propGuid);
                }
            }
        }

        /// <summary>
        /// 更新道具飞行箭头
        /// </summary>
        void OnUpdatePropArrowAngleChange(int propGuid, DYBattleBaseProp battleProp) {
            // Angle updates for guids without an arrow, such as those arriving in Shock passes,
            // are dropped.
            if (!m_AllPropArrowPoints.TryGetValue(propGuid, out var propArrowPointItem)) {
                return;
            }

            propArrowPointItem.UpdatePropArrowAngleChange(battleProp);
        }

        #endregion 道具飞行箭头

        #region 跑酷玩法

        MELVILIX.DataMgr.DYTowerPvpSeasonMgr m_TowerPvpSeasonMgr;
        /// <summary>
        /// Rank number currently displayed, stepped down one at a time toward m_ShockCurRank.
        /// </summary>
        int m_ShockRank;
        /// <summary>
        /// Rank computed for the latest score.
        /// </summary>
        int m_ShockCurRank;
        /// <summary>
        /// True while the rank-up tip animation runs; it blocks a new one from starting.
        /// </summary>
        bool m_ShockRankAniPlaying;
        /// <summary>
        /// Accumulates time between rank steps.
        /// </summary>
        float m_ShockRankAniTimer;
        /// <summary>
        /// Time since the last rank step; the tip closes once it reaches twice the step interval.
        /// </summary>
        float m_ShockRankAniCloseTimer;
        /// <summary>
        /// Set when the next rank step is due.
        /// </summary>
        bool m_ShockRankAniShow;
        /// <summary>
        /// Seconds between rank steps.
        /// </summary>
        float m_ShockRankAniSpeed = 0.3f;

        /// <summary>
        /// Shows only the Shock widgets and hooks both rules controls to OnShockRulesClose. It also
        /// reads the starting rank and shows a 0m score in on-foot mode.
        /// </summary>
        public void InitShock() {
            m_TowerPvpSeasonMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            m_PvpNode.SetActive(true);
            m_enemy.SetActive(false);
            m_box.SetActive(false);
            m_tipNode.SetActive(false);
            m_CarProgressNode.SetActive(false);
            m_timeNode.SetActive(false);
            m_PvpTime.SetActive(true);
            m_unLockNode.SetActive(false);
            m_gameGuide.SetActive(false);
            m_rulesClose.SetOnClick(OnShockRulesClose);
            m_pvpRulesMask.SetOnClick(OnShockRulesClose);
            m_ShockRank = m_TowerPvpSeasonMgr.GetRankNotMax();
            ShockScoreChange(0);
            OnShockExitCarState();
        }

        /// <summary>
        /// Runs only for Shock passes. While the stored flag is 0, it opens the rules panel, saves
        /// the flag as 1, hides the dynamic HUD and pauses the battle, and closing the panel later
        /// schedules the guide. Later entries show the guide after 0.2 s.
        /// </summary>
        public void TryFirstEnterShockGame() {
            if (Global.gApp.CurBattleScene.PassInfo.GetPassType() == DataMgr.PassType.Shock) {
                if (Global.gApp.gSystemMgr.gMiscMgr.GetIntVal(GameConstVal.FirstEnterShockGame, 0) == 0) {
                    m_img_rules.SetActive(true);
                    Global.gApp.gSystemMgr.gMiscMgr.SetIntVal(GameConstVal.FirstEnterShockGame, 1);
                    SetDynamicNodeVisible(false);
                    Global.gApp.CurBattleScene.Pause();
                    return;
                }

                Global.gApp.CurBattleScene.TimerMgr.AddTimer(0.2f, 1, OnPlayGuid);
            }
        }

        void OnShockEnterCarState() {
            m_txt_runScore.SetActive(false);
            m_txt_carScore.SetActive(true);
            m_CarProgressNode.SetActive(true);
        }

        void OnShockExitCarState() {
            m_txt_runScore.SetActive(true);
            m_txt_carScore.SetActive(false);
            m_CarProgressNode.SetActive(false);
        }

        /// <summary>
        /// Zero or negative progress is ignored. Toggling the node off and on restarts it before
        /// the tween restarts, and at progress 1 or more the finishing animation plays.
        /// </summary>
        void OnShockExitTriggerProcess(int tipsId, float progress) {
            if (progress > 0) {
                m_unLockNode.SetActive(false);
                m_unLockNode.SetActive(true);
                UiTools.RestartDOTweenAnim(m_unLockNode.gameObject);
                m_deciphering.SetTips(tipsId);
                m_unlockPro.SetFillAmount(progress, 1);
                if (progress >= 1) {
                    UiTools.PlayDOTweenAnim(m_unLockNode.gameObject, 0f);
                }
            }
        }

        /// <summary>
        /// Example: progress 0.5 shows the first bar at fill 0.5, and progress 0.8 switches to the
        /// second bar at fill 0.2.
        /// </summary>
        void OnShockCarMoveProgress(float progress) {
            float remain = 1f - progress;
            if (progress < 0.75) {
                m_Carprogress.SetActive(true);
                m_Carprogress2.SetActive(false);
                m_Carprogress.SetFillAmount(remain, 1);
            }
            else {
                m_Carprogress.SetActive(false);
                m_Carprogress2.SetActive(true);
                m_Carprogress2.SetFillAmount(remain, 1);
            }
        }

        /// <summary>
        /// Undoes the first-entry pause, restores the dynamic HUD and schedules the guide.
        /// </summary>
        void OnShockRulesClose() {
            m_img_rules.SetActive(false);
            SetDynamicNodeVisible(true);
            Global.gApp.CurBattleScene.Resume();
            Global.gApp.CurBattleScene.TimerMgr.AddTimer(0.2f, 1, OnPlayGuid);
        }

        void OnPlayGuid(float arg1, bool arg2) {
            m_gameGuide.SetActive(true);
        }

        /// <summary>
        /// Example: 120 becomes 120m on both texts.
        /// </summary>
        void ShockScoreChange(int scoreValue) {
            string scoreText = String.Format("{0}m", scoreValue);
            m_txt_runScore.SetText(scoreText);
            m_txt_carScore.SetText(scoreText);
        }

        /// <summary>
        /// A rank-up starts only when no animation is running and the new rank number is below the
        /// displayed one; the stepping begins 0.3 s later.
        /// </summary>
        void OnShockScoreChange(int score) {
            ShockScoreChange(score);
            m_ShockCurRank = m_TowerPvpSeasonMgr.GetRankByScore(score);
            if (!m_ShockRankAniPlaying && m_ShockCurRank < m_ShockRank) {
                m_tipNode.SetActive(true);
                m_txt_rankUp.SetActive(true);
                m_rankNum.SetActive(false);
                m_oldRank.SetText(m_ShockRank);
                Global.gApp.CurBattleScene.TimerMgr.AddTimer(0.3f, 1, OnShockScoreChangeEffectAniOver);
            }
        }

        void OnShockScoreChangeEffectAniOver(float agr1, bool agr2) {
            m_rankNum.SetActive(true);
            m_ShockRankAniPlaying = true;
            m_ShockRankAniShow = true;
        }

        /// <summary>
        /// While the animation runs, each m_ShockRankAniSpeed interval lowers the displayed rank by
        /// one and resets the close timer. Once the displayed rank reaches the current one, the
        /// close timer runs to twice the interval and hides the tip. Example: going from 10 to 7
        /// shows 9, 8 and 7 about 0.3 s apart, then the tip closes roughly 0.6 s after the last
        /// step.
        /// </summary>
        void ShockScoreChangeUpdate() {
            if (!m_ShockRankAniPlaying) {
                return;
            }

            // Runs before the rank check so the close countdown continues after the ranks meet.
            if (m_ShockRankAniCloseTimer < m_ShockRankAniSpeed * 2f) {
                m_ShockRankAniCloseTimer += Time.deltaTime;
                if (m_ShockRankAniCloseTimer >= m_ShockRankAniSpeed * 2f) {
                    m_ShockRankAniPlaying = false;
                    m_tipNode.SetActive(false);
                }
            }

            if (m_ShockRank <= m_ShockCurRank) {
                return;
            }

            // The first step happens on the frame after OnShockScoreChangeEffectAniOver, because
            // that method sets the show flag.
            if (m_ShockRankAniShow) {
                m_ShockRank--;
                m_oldRank.SetText(m_ShockRank);
                UiTools.PlayDOTweenAnim(m_oldRank.gameObject, 0f);
                m_ShockRankAniCloseTimer = 0f;
                m_ShockRankAniShow = false;
            }

            m_ShockRankAniTimer += Time.deltaTime;
            if (m_ShockRankAniTimer >= m_ShockRankAniSpeed) {
                m_ShockRankAniTimer -= m_ShockRankAniSpeed;
                m_ShockRankAniShow = true;
            }
        }

        void ShockUpdate() {
            ShockScoreChangeUpdate();
        }

        /// <summary>
        /// Uses the same add/remove pattern as RegEvent, for the Shock messages.
        /// </summary>
        void RegEventShock(bool addListener) {
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ShockEnterCarState, OnShockEnterCarState, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ShockExitCarState, OnShockExitCarState, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.ShockScoreChange, OnShockScoreChange, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<float>(MsgIds.ShockCurCarMoveProgress, OnShockCarMoveProgress, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, float>(MsgIds.ShockExitTriggerProcess, OnShockExitTriggerProcess, addListener);
        }

        #endregion

    }
}
