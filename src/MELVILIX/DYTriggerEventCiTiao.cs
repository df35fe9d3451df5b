/// <summary>
/// 触发类词条
/// </summary>
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 触发类词条基类
    /// </summary>
    public abstract class DYTriggerEventCiTiao : DYBattleCiTiaoBaseItem
    {
        //处理条件累计类

        //开火结算使用量
        private int m_FireTimes = 0;
        //超暴击
        private int m_SuperCritTimes = 0;
        //暴击
        private int m_CritTimes = 0;

        /// <summary>
        /// Subclass hook that runs the actual effect. Many handlers below call it directly, some
        /// with no filtering at all, so each subclass must handle being called for any event type
        /// it was configured with.
        /// </summary>
        protected abstract void TriggerSucess();

        /// <summary>
        /// Default no-op hooks for the filtered events; subclasses override only the ones their
        /// configured event can reach. The dispatch methods in this class ignore the returned bool.
        /// </summary>
        protected virtual bool OnTriggerAddAIBuff(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        { return false; }

        protected virtual bool OnTriggerAddAIBuffOR(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        { return false; }

        protected virtual bool OnTriggerMonsterOnHitByBuffBefor(DYAIMonster aIMonster, DYDamageBuffBase aiBuff)
        { return false; }

        protected virtual bool OnTriggerAIDeadthByDstBuff(DYAIMonster aIMonster, DYDamageBuffBase aiBuff)
        { return false; }

        protected virtual bool OnTriggerAIBorn(DYAIMonster aiMonster)
        { return false; }

        protected virtual bool OnTriggerAIDeadth(DYAIMonster aiMonster)
        { return false; }

        protected virtual bool OnTriggerAIDeadthLimit(DYAIMonster aiMonster)
        { return false; }

        protected virtual bool OnSummonBullet(DYBaseBullet bullet)
        { return false; }

        /// <summary>
        /// 英雄开火
        /// </summary>
        protected virtual bool OnHeroFireBullet(DYBaseBullet bullet)
        { return false; }

        protected virtual bool OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        { return false; }

        protected virtual bool OnMonsterOnPreHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        { return false; }

        protected virtual bool OnMonsterOnHitDeadth(DYAtkBullet bullet, DYAIMonster aIMonster)
        { return false; }

        protected virtual bool OnTriggerTryAddAIBuff(DYAIMonster aIMonster, DYBuffItem buffItem)
        { return false; }

        protected virtual bool OnTriggerLvUp(int curLv)
        { return false; }

        protected virtual bool OnTriggerHeroBulletCurveChange(int curveCount)
        { return false; }

        protected virtual bool OnTriggerMonsterGroupBorn()
        { return false; }

        //超出暴击
        protected virtual bool OnTriggerHeroSuperCrit(DYAtkBullet bullet)
        { return false; }

        //暴击
        protected virtual bool OnTriggerHeroCrit(DYAtkBullet bullet)
        { return false; }

        //特定Buff限制下的击中敌人时触发
        protected virtual bool OnMonsterOnHitRestrictBuffType(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        { return false; }

        /// <summary>
        /// Handlers that need no filtering forward straight to TriggerSucess; their event arguments
        /// are not inspected.
        /// </summary>
        protected void HeroReloadGun(DYHeroWeapon heroReloadGun)
        {
            TriggerSucess();
        }

        protected void HeroLastBulletClip(DYHeroWeapon heroReloadGun)
        {
            TriggerSucess();
        }

        protected void HeroDamageInjured(HeroPlayer heroPlayer)
        {
            TriggerSucess();
        }

        /// <summary>
        /// Runs only when the injury left HP at or below zero. HP is read again after
        /// TriggerSucess. If the effect raised it above zero, HeroDeathButNoDie is broadcast, which
        /// is the message that HeroDeathButNoDie handlers in other instances listen for.
        /// </summary>
        protected void HeroDamageInjuredPreDeadth(HeroPlayer heroPlayer)
        {
            if (heroPlayer.HeroData.GetCurHp() <= 0)
            {
                TriggerSucess();
                if (heroPlayer.HeroData.GetCurHp() > 0)
                {
                    Global.gApp.gMsgDispatcher.Broadcast<HeroPlayer>(MsgIds.HeroDeathButNoDie, heroPlayer);
                }
            }
        }

        protected void HeroDeathButNoDie(HeroPlayer heroPlayer)
        {
            TriggerSucess();
        }

        protected void GainExp(int lv, float curExp, float needExp)
        {
            TriggerSucess();
        }
        //当hero发射的子弹数量达到配置的第二个参数数值时，触发开火结算
        protected void HeroFireTimes(int bulletId, int fireTimes)
        {

            // Compares the configured count with the fireTimes value supplied by the broadcaster
            // rather than with a local counter. A value of zero or less fires on every shot; for
            // example, 5 fires only when fireTimes is exactly 5.
            int funType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (funType <= 0 || funType == fireTimes)
            {

                TriggerSucess();
            }
        }
        //当hero发射的子弹数量达到配置的第二个参数数值时，触发开火结算
        //参数3=0----英雄静止
        //参数3=1----英雄运动
        protected void HeroFire(int bulletId, int fireTimes)
        {
            // Counts HeroFire messages in m_FireTimes. With trigger param [1] = 3, the third call
            // matches, the counter returns to 0 and the cycle restarts. A value of zero or less
            // matches every call.
            m_FireTimes++;
            int funType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (funType <= 0 || funType == m_FireTimes)
            {
                // The counter is reset before the movement check. A matched shot that fails the
                // moving or still condition is therefore used up and does not carry over.
                m_FireTimes = 0;

                // With only two trigger params there is no movement condition. With three, param
                // [2] selects the case: 0 requires the hero to be standing still and 1 requires
                // the hero to be moving. Any other length or value skips the trigger.
                if (GetCitiaoTriggerParam().Length == 2)
                {
                    TriggerSucess();
                    return;
                }
                else if (GetCitiaoTriggerParam().Length == 3)
                {
                    int triggerParam = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
                    if (triggerParam == 0)
                    {
                        if (!Global.gApp.CurBattleScene.PlayerMgr.HeroControl.IsMoving())
                        {
                            TriggerSucess();
                            return;
                        }
                    }
                    else if (triggerParam == 1)
                    {
                        if (Global.gApp.CurBattleScene.PlayerMgr.HeroControl.IsMoving())
                        {
                            TriggerSucess();
                            return;
                        }
                    }
                }
            }
        }

        protected void AddAiBuff(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        {
            // Buff filter settings come from trigger params [1] and [2]; see BuffMatched.
            if (BuffMatched(aiBuff.BuffItem))
            {
                OnTriggerAddAIBuff(aIMonster, aiBuff);
            }
        }

        protected void AddAiBuffOR(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        {
            // Uses the list-based matcher, so params from [2] onward can name several buffs; see
            // BuffMatchedOR.
            if (BuffMatchedOR(aiBuff.BuffItem))
            {
                OnTriggerAddAIBuffOR(aIMonster, aiBuff);
            }
        }

        /// <summary>
        /// Fires for an attempted buff application and receives the DYBuffItem rather than a live
        /// buff instance. The same single-value filter as AddAiBuff applies.
        /// </summary>
        protected void TryAddAiBuff(DYAIMonster aIMonster, DYBuffItem buffItem)
        {
            if (BuffMatched(buffItem))
            {
                OnTriggerTryAddAIBuff(aIMonster, buffItem);
            }
        }

        protected void AddBulletClip(int addClip)
        {
            TriggerSucess();
        }

        /// <summary>
        /// Passes the new level to the hook without filtering; the subclass decides which levels
        /// matter.
        /// </summary>
        protected void ExpLvUp(int curLv)
        {
            OnTriggerLvUp(curLv);
        }

        protected void HeroSuperCrit(DYAtkBullet bullet)
        {
            // Trigger param [1] = 1 limits counting to crits from the bullet of the currently
            // equipped weapon, and other bullets are ignored before the counter moves. This reads
            // param [1], so at least two trigger params are required.
            if (EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]) == 1)
            {
                if (bullet.BulletItem.id != Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.CurWeaponItem.bulletID)
                {
                    return;
                }
            }
            // m_SuperCritTimes counts matching crits. Without param [2], every matching crit
            // fires. Otherwise the hook fires once the count reaches param [2]; for example, with
            // 3 it fires on the third crit and the count restarts from 0.
            m_SuperCritTimes++;
            if (GetCitiaoTriggerParam().Length < 3)
            {
                OnTriggerHeroSuperCrit(bullet);
                m_SuperCritTimes = 0;
                return;
            }
            int critTimes = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
            if (m_SuperCritTimes >= critTimes)
            {
                OnTriggerHeroSuperCrit(bullet);
                m_SuperCritTimes = 0;
                return;
            }
        }

        protected void HeroCrit(DYAtkBullet bullet)
        {
            // Same filter and counting scheme as HeroSuperCrit, but with its own counter,
            // m_CritTimes. The two crit kinds therefore never share progress.
            if (EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]) == 1)
            {
                if (bullet.BulletItem.id != Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.CurWeaponItem.bulletID)
                {
                    return;
                }
            }

            m_CritTimes++;
            if (GetCitiaoTriggerParam().Length < 3)
            {
                OnTriggerHeroCrit(bullet);
                m_CritTimes = 0;
                return;
            }
            int critTimes = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
            if (m_CritTimes >= critTimes)
            {
                OnTriggerHeroCrit(bullet);
                m_CritTimes = 0;
                return;
            }
        }

        /// <summary>
        /// Private handlers, like this one and MonsterGroupBorn, only forward to the hook; they are
        /// reachable only through the listeners registered in AddTriggerEvent.
        /// </summary>
        void HeroPlayerBulletCurveChange(int curveCount)
        {
            OnTriggerHeroBulletCurveChange(curveCount);
        }

        void MonsterGroupBorn()
        {
            OnTriggerMonsterGroupBorn();
        }

        protected void AddDamageByBuffBefor(DYAIMonster aIMonster, DYDamageBuffBase aiBuff)
        {
            // Called before damage from a damage buff is applied, filtered by the same
            // single-value buff rule.
            if (BuffMatched(aiBuff.BuffItem))
            {
                OnTriggerMonsterOnHitByBuffBefor(aIMonster, aiBuff);
            }
        }

        //怪物被具有DamageType的BUFF击杀
        protected void AIDeadthByBuff(DYAIMonster aIMonster, DYDamageBuffBase aiBuff)
        {
            // Fires only when the killing damage buff passes the single-value buff filter.
            if (BuffMatched(aiBuff.BuffItem))
            {
                OnTriggerAIDeadthByDstBuff(aIMonster, aiBuff);
            }
        }


        protected void MonsterOnHitDeadth(DYAtkBullet bullet, DYAIMonster aIMonster)
        {
            // Kill, death and hit handlers return early while the hero is in the car state.
            // Effects therefore do not trigger from events that occur during that state.
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Kills are matched only by bullet id in trigger param [2]; see BulletMatched.
            if (BulletMatched(bullet))
            {
                OnMonsterOnHitDeadth(bullet, aIMonster);
            }
        }

        protected void MonsterDeadth(DYAIMonster dYAIMonster)
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Fires for every monster death, with no type or bullet filter.
            OnTriggerAIDeadth(dYAIMonster);
        }

        protected void MonsterDeadthLimit(DYAIMonster dYAIMonster)
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Fires for every death, like MonsterDeadth, but reaches the separate
            // OnTriggerAIDeadthLimit hook. This lets a subclass treat the registration under event
            // type 31 differently.
            OnTriggerAIDeadthLimit(dYAIMonster);
        }

        protected void MonsterBornMatchType(DYAIMonster dYAIMonster)
        {
            // Params from [1] to the end form a list of accepted aiType values. For example,
            // [eventType, 2, 5] fires for aiType 2 or 5. The break ensures a monster fires at most
            // once even if its type is listed twice.
            for (int i = 1; i < GetCitiaoTriggerParam().Length; i++)
            {
                int triggerParam = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[i]);
                if (dYAIMonster.MonsterItem.aiType == triggerParam)
                {
                    OnTriggerAIBorn(dYAIMonster);
                    break;
                }
            }
        }

        protected void MonsterDeadthMatchType(DYAIMonster dYAIMonster)
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Uses the same aiType list as MonsterBornMatchType but routes to the shared
            // OnTriggerAIDeadth hook. An empty list (only param [0]) never fires.
            for (int i = 1; i < GetCitiaoTriggerParam().Length; i++)
            {
                int triggerParam = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[i]);
                if (dYAIMonster.MonsterItem.aiType == triggerParam)
                {
                    OnTriggerAIDeadth(dYAIMonster);
                    break;
                }
            }
        }

        protected void HeroHpChanged(double maxHp, double curHp)
        {
            int changeType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            int triggerHp = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
            // Fires only when the new current HP, converted to int, equals trigger param [2]
            // exactly. A change that skips over that value, such as 12 to 8 with a target of 10,
            // does not fire. Param [1] is read but does not affect the result.
            if (triggerHp == EZMath.IDDoubleToInt(curHp))
            {
                TriggerSucess();
            }
        }

        protected void MonsterOnHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Param [1] is a bullet-id filter: zero or less accepts any bullet, otherwise only
            // that bullet id.
            int hitType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (hitType <= 0 || hitType == baseBullet.BulletItem.id)
            {
                OnMonsterOnHit(baseBullet, dYAIMonster);
            }
        }

        //命中敌人时，检查敌人是否存在指定的BUff，如果存在指定BUff，则检查子弹是否命中目标，如果命中目标触发特殊条件
        protected void MonsterOnHitRestrictBuffType(DYAtkBullet bullet, DYAIMonster monster)
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Param [1] is a required buff type on the hit monster; it must be above zero or
            // nothing fires. Param [2] is the same optional bullet-id filter used by MonsterOnHit.
            int rstBuffType = EZMath.IDDoubleToInt(GetCitiaoTriggerParamByIndex(1));
            int hitType = EZMath.IDDoubleToInt(GetCitiaoTriggerParamByIndex(2));
            if (rstBuffType > 0 && monster.BuffMgr.HasBuffByType(rstBuffType))
            {
                if (hitType <= 0 || hitType == bullet.BulletItem.id)
                {
                    OnMonsterOnHitRestrictBuffType(bullet, monster);
                }

            }
        }

        protected void MonsterOnPreHit(DYAIMonster dYAIMonster, DYAtkBullet baseBullet)
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            // Same bullet filter as MonsterOnHit, applied to the pre-hit message, which delivers
            // the monster before the bullet.
            int hitType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (hitType <= 0 || hitType == baseBullet.BulletItem.id)
            {
                OnMonsterOnPreHit(baseBullet, dYAIMonster);
            }
        }

        protected void HeroRemoveBuff(DYBaseBuff baseBuff)
        {
            // Uses the list matcher, so trigger param [1] = 2 fires for removal of any hero buff.
            if (BuffMatchedOR(baseBuff.BuffItem))
            {
                TriggerSucess();
            }
        }

        void HeroSummonBullet(DYBaseBullet baseBullet)
        {
            // Unlike the other handlers, this one checks the param length first. It logs an error
            // instead of reading past the array when param [1] is missing.
            double[] triggerParam = GetCitiaoTriggerParam();
            if (triggerParam.Length >= 2)
            {
                int bulletId = EZMath.IDDoubleToInt(triggerParam[1]);
                if (bulletId <= 0 || bulletId == baseBullet.BulletItem.id)
                {
                    OnSummonBullet(baseBullet);
                }
            }
            else
            {
                UnityEngine.Debug.LogError(" HeroSummonBullet param error " + CiTiaoItem.id);
            }
        }

        void HeroFireBullet(DYBaseBullet baseBullet)
        {
            // Param [1] filters by fired bullet id; zero or less accepts every bullet.
            int bulletId = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (bulletId <= 0 || bulletId == baseBullet.BulletItem.id)
            {
                OnHeroFireBullet(baseBullet);
            }
        }

        private bool BulletMatched(DYAtkBullet bullet)
        {
            // Matches only when param [2] equals the bullet id; param [1] is read but not used in
            // the decision.
            int triggerType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            int triggerParam = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
            if (triggerParam == bullet.BulletItem.id)
            {
                return true;
            }
            return false;
        }

        private bool BuffMatched(DYBuffItem buffItem)
        {
            int triggerType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            int triggerParam = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
            // Param [1] selects the comparison: 0 matches buff id, 1 matches buff type, and any
            // other mode never matches. Param [2] holds the single value to compare. Example:
            // [eventType, 1, 4] accepts any buff whose type is 4.
            if (triggerType == 0)
            {
                if (triggerParam == buffItem.id)
                {
                    return true;
                }
            }
            else if (triggerType == 1)
            {
                if (triggerParam == buffItem.type)
                {
                    return true;
                }
            }
            return false;
        }

        private bool BuffMatchedOR(DYBuffItem buffItem)
        {
            int triggerType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            // Params from [2] onward form an OR list: mode 0 compares them with the buff id and
            // mode 1 with the buff type. Mode 2 accepts every buff without reading the list.
            // Example: [eventType, 0, 101, 102] accepts buff id 101 or 102.
            if (triggerType == 0)
            {
                for (int i = 2; i < GetCitiaoTriggerParam().Length; i++)
                {
                    if (EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[i]) == buffItem.id)
                    {
                        return true;
                    }
                }
            }
            else if (triggerType == 1)
            {
                for (int i = 2; i < GetCitiaoTriggerParam().Length; i++)
                {
                    if (EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[i]) == buffItem.type)
                    {
                        return true;
                    }
                }
            }
            else if (triggerType == 2)
            {
                return true;
            }
            return false;
        }

        protected bool HasTrigger()
        {
            // True only when at least one trigger param exists; param [0] is the event type.
            return GetCitiaoTriggerParam().Length == 0 ? false : true;
        }

        protected override void AddListener()
        {
            // Base listeners are attached first. With no trigger params, nothing further is
            // registered beyond a warning. Param [0] selects the event and must be a key of
            // DYCiTiaoEventType.TriggerEvent; otherwise an error is logged and no trigger listener
            // is added.
            base.AddListener();
            if (GetCitiaoTriggerParam().Length < 1)
            {
                UnityEngine.Debug.LogWarning("DYTriggerEventCiTiao.triggerParam.Length == 0" + CiTiaoItem.id);
                return;
            }
            int eventType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[0]);

            if (DYCiTiaoEventType.TriggerEvent.ContainsKey(eventType))
            {
                AddTriggerEvent(eventType);
            }
            else
            {
                UnityEngine.Debug.LogError("DYTriggerEventCiTiao.eventType isWrong" + CiTiaoItem.id + "eventType  " + eventType);
            }
        }

        protected void AddTriggerEvent(int msgType)
        {
            //Common
            //重置子弹
            if (msgType == DYCiTiaoEventType.HeroReloadGun)
            {
                // Exactly one branch of this chain matches a given msgType. Several event types
                // share one message id with different handlers: MonsterDead feeds MonsterDeadth,
                // MonsterDeadthMatchType or MonsterDeadthLimit, and HeroFire feeds HeroFire or
                // HeroFireTimes. The chosen event type therefore decides which filtering runs.
                Global.gApp.gMsgDispatcher.AddListener<DYHeroWeapon>(MsgIds.HeroReloadGun, HeroReloadGun);
            }
            //弹匣子弹数到达设定数值
            else if (msgType == DYCiTiaoEventType.LastBulletClip)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYHeroWeapon>(MsgIds.LastBulletClip, HeroLastBulletClip);
            }
            //英雄收到伤害
            else if (msgType == DYCiTiaoEventType.HeroDamageInjured)
            {
                Global.gApp.gMsgDispatcher.AddListener<HeroPlayer>(MsgIds.HeroDamageInjured, HeroDamageInjured);
            }
            //获得经验
            else if (msgType == DYCiTiaoEventType.GainExp)
            {
                Global.gApp.gMsgDispatcher.AddListener<int, float, float>(MsgIds.GainExp, GainExp);
            }
            //英雄发射子弹（按照发子弹时触发）
            else if (msgType == DYCiTiaoEventType.HeroFire)
            {
                Global.gApp.gMsgDispatcher.AddListener<int, int>(MsgIds.HeroFire, HeroFire);
            }
            //怪物获取Buff
            else if (msgType == DYCiTiaoEventType.AddAIBuff)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYAIBaseBuff>(MsgIds.AddAIBuff, AddAiBuff);
            }
            else if (msgType == DYCiTiaoEventType.MonsterDead)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadth);
            }
            else if (msgType == DYCiTiaoEventType.MonsterOnHit)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAtkBullet, DYAIMonster>(MsgIds.MonsterOnHit, MonsterOnHit);
            }
            else if (msgType == DYCiTiaoEventType.HeroSummonBullet)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYBaseBullet>(MsgIds.HeroSummonBullet, HeroSummonBullet);
            }
            else if (msgType == DYCiTiaoEventType.MonsterOnHitByBuffBefor)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYDamageBuffBase>(MsgIds.MonsterOnHitByBuffBefor, AddDamageByBuffBefor);
            }
            else if (msgType == DYCiTiaoEventType.MonsterOnHitDeadthByBuff)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYDamageBuffBase>(MsgIds.MonsterOnHitDeathByBuff, AIDeadthByBuff);
            }
            //子弹击杀某种敌人
            else if (msgType == DYCiTiaoEventType.MonsterOnHitDeadth)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAtkBullet, DYAIMonster>(MsgIds.MonsterOnHitDeadth, MonsterOnHitDeadth);
            }
            else if (msgType == DYCiTiaoEventType.TryAddAIBuff)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYBuffItem>(MsgIds.TryAddAIBuff, TryAddAiBuff);
            }
            else if (msgType == DYCiTiaoEventType.AddBulletClip)
            {
                Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.AddBulletClip, AddBulletClip);
            }
            else if (msgType == DYCiTiaoEventType.ExpLvUp)
            {
                Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.ExpLvUp, ExpLvUp);
            }
            else if (msgType == DYCiTiaoEventType.MonsterDeadMathType)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadthMatchType);
            }

            else if (msgType == DYCiTiaoEventType.HeroHpChange)
            {
                Global.gApp.gMsgDispatcher.AddListener<double, double>(MsgIds.HeroHpChange, HeroHpChanged);
            }
            else if (msgType == DYCiTiaoEventType.HeroDamageInjuredDeadth)
            {
                Global.gApp.gMsgDispatcher.AddListener<HeroPlayer>(MsgIds.HeroDamageInjured, HeroDamageInjuredPreDeadth);
            }
            else if (msgType == DYCiTiaoEventType.HeroFireBullet)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYBaseBullet>(MsgIds.HeroFireBullet, HeroFireBullet);
            }
            else if (msgType == DYCiTiaoEventType.MonsterOnPreHit)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYAtkBullet>(MsgIds.MonsterOnPreHit, MonsterOnPreHit);
            }
            else if (msgType == DYCiTiaoEventType.AddAIBuffOR)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster, DYAIBaseBuff>(MsgIds.AddAIBuff, AddAiBuffOR);
            }
            else if (msgType == DYCiTiaoEventType.MonsterBornMathType)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterBorn, MonsterBornMatchType);
            }
            else if (msgType == DYCiTiaoEventType.HeroFireTimes)
            {
                Global.gApp.gMsgDispatcher.AddListener<int, int>(MsgIds.HeroFire, HeroFireTimes);
            }
            else if (msgType == DYCiTiaoEventType.HeroDeathButNoDie)
            {
                Global.gApp.gMsgDispatcher.AddListener<HeroPlayer>(MsgIds.HeroDeathButNoDie, HeroDeathButNoDie);
            }
            else if (msgType == DYCiTiaoEventType.RemoveHeroBuff)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYBaseBuff>(MsgIds.RemoveHeroBuff, HeroRemoveBuff);
            }
            else if (msgType == DYCiTiaoEventType.HeroSuperCrit)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAtkBullet>(MsgIds.HeroSuperCrit, HeroSuperCrit);
            }
            else if (msgType == DYCiTiaoEventType.HeroCrit)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAtkBullet>(MsgIds.HeroCrit, HeroCrit);
            }
            else if(msgType == 31)
            {
                Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadthLimit);
            }


            // Types 26, 27 and 28 are registered in this separate switch, after the if chain, and
            // do not match any branch above. Type 27 attaches a second handler kind to
            // MonsterOnHit, one that also requires a buff on the monster.
            switch (msgType)
            {
                case 26:
                    Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.HeroBulletCurveChange, HeroPlayerBulletCurveChange);
                    break;
                case 27:
                    Global.gApp.gMsgDispatcher.AddListener<DYAtkBullet, DYAIMonster>(MsgIds.MonsterOnHit,MonsterOnHitRestrictBuffType);
                    break;
                case 28:
                    Global.gApp.gMsgDispatcher.AddListener(MsgIds.MonsterGroupBorn, MonsterGroupBorn);
                    break;
                default:
                    break;
            }

        }

        protected override void RemoveListener()
        {
            base.RemoveListener();
            // Detaches every handler this class can register, not just the one AddTriggerEvent
            // chose. The message id and generic signature of each line must stay identical to its
            // AddListener call, or the registration will not be matched. Any new event branch
            // needs a matching line here.
            Global.gApp.gMsgDispatcher.RemoveListener<DYHeroWeapon>(MsgIds.HeroReloadGun, HeroReloadGun);
            Global.gApp.gMsgDispatcher.RemoveListener<DYHeroWeapon>(MsgIds.LastBulletClip, HeroLastBulletClip);
            Global.gApp.gMsgDispatcher.RemoveListener<HeroPlayer>(MsgIds.HeroDamageInjured, HeroDamageInjured);
            Global.gApp.gMsgDispatcher.RemoveListener<int, float, float>(MsgIds.GainExp, GainExp);
            Global.gApp.gMsgDispatcher.RemoveListener<int, int>(MsgIds.HeroFire, HeroFire);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYAIBaseBuff>(MsgIds.AddAIBuff, AddAiBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadth);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadthLimit);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAtkBullet, DYAIMonster>(MsgIds.MonsterOnHit, MonsterOnHit);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBullet>(MsgIds.HeroSummonBullet, HeroSummonBullet);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYDamageBuffBase>(MsgIds.MonsterOnHitByBuffBefor, AddDamageByBuffBefor);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYDamageBuffBase>(MsgIds.MonsterOnHitDeathByBuff, AIDeadthByBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAtkBullet, DYAIMonster>(MsgIds.MonsterOnHitDeadth, MonsterOnHitDeadth);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYBuffItem>(MsgIds.TryAddAIBuff, TryAddAiBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.AddBulletClip, AddBulletClip);
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.ExpLvUp, ExpLvUp);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadthMatchType);

            Global.gApp.gMsgDispatcher.RemoveListener<double, double>(MsgIds.HeroHpChange, HeroHpChanged);
            Global.gApp.gMsgDispatcher.RemoveListener<HeroPlayer>(MsgIds.HeroDamageInjured, HeroDamageInjuredPreDeadth);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBullet>(MsgIds.HeroFireBullet, HeroFireBullet);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYAtkBullet>(MsgIds.MonsterOnPreHit, MonsterOnPreHit);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster, DYAIBaseBuff>(MsgIds.AddAIBuff, AddAiBuffOR);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterBorn, MonsterBornMatchType);
            Global.gApp.gMsgDispatcher.RemoveListener<int, int>(MsgIds.HeroFire, HeroFireTimes);

            Global.gApp.gMsgDispatcher.RemoveListener<HeroPlayer>(MsgIds.HeroDeathButNoDie, HeroDeathButNoDie);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBuff>(MsgIds.RemoveHeroBuff, HeroRemoveBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAtkBullet>(MsgIds.HeroSuperCrit, HeroSuperCrit);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAtkBullet>(MsgIds.HeroCrit, HeroCrit);
            Global.gApp.gMsgDispatcher.RemoveListener<int>(MsgIds.HeroBulletCurveChange, HeroPlayerBulletCurveChange);
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.MonsterGroupBorn, MonsterGroupBorn);
            Global.gApp.gMsgDispatcher.RemoveListener<DYAtkBullet, DYAIMonster>(MsgIds.MonsterOnHit, MonsterOnHitRestrictBuffType);
        }
    }
}
