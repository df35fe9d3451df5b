/*
 * Handles what happens when an attacking bullet's trigger touches a scene object. OnTriggerEnter2D
 * passes the object to TriggerEntity, which stops on walls and hero protection, checks
 * TriggerMatrix to see whether this bullet type may hit that object type, and hands a valid hit to
 * the hero path or the generic path. After a hit that counts, CalcBlockVal spends penetration and,
 * once it is used up, a bounce, or recycles the bullet. Hit side effects read the bullet's
 * BulletItem config and AtkData: heal, hit buffs, curse buffs, beheading, extra bullets and hit
 * effects.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYAtkBullet : DYBaseBullet
    {
        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            TriggerEntity(collision.gameObject);
        }

        /// <summary>
        /// Entry point for every contact. The checks run in order: triggering off, time bullet,
        /// sleeping, and then no DYLockObj on the object each end it with no effect. Normal-trigger
        /// bullets test walls before any damage, so a wall contact recycles the bullet with
        /// TriggerWall and damages nothing.
        /// </summary>
        protected virtual void TriggerEntity(GameObject other)
        {
            if (!m_Trigger || DYObject == DYObject.TimeBullet)
            {
                return;
            }

            if (Sleep)
            {
                return;
            }

            if (!other.gameObject.TryGetComponent(out DYLockObj lHSceneObject))
            {
                return;
            }

            if (m_TriggerType == DYTriggerType.Normal)
            {
                if (PreTrigger(other, lHSceneObject))
                {
                    RecycleBullet(RecycleReason.TriggerWall);
                    return;
                }
            }
            if (lHSceneObject == null)
            {
                return;
            }
            bool hitTarget = false;
            // The sender group is chosen by membership in the bullet-type sets, checked in this
            // order; a type in none of them never hits anything.
            if (DYSceneObj.HeroBulletObj.Contains(DYObject))
            {
                hitTarget = TriggerByHeroBullet(lHSceneObject);
            }
            else if (DYSceneObj.EnemyBulletObj.Contains(DYObject))
            {
                hitTarget = TriggerByEnemyBullet(lHSceneObject);
            }
            else if (DYSceneObj.AllBullet.Contains(DYObject))
            {
                hitTarget = TriggerByAllBullet(lHSceneObject);
            }

            // Penetration and bounce are spent only when the hit counted, so a contact that
            // TriggerMatrix rejects or a magic crystal hit costs nothing.
            if (hitTarget)
            {
                CalcBlockVal(lHSceneObject);
            }
        }   
        /// <summary>
        /// Each of the three sender-group handlers here does nothing but return TriggerByMatrix's
        /// result; they are virtual.
        /// </summary>
        protected virtual bool TriggerByHeroBullet(DYLockObj other)
        {
            var hitFlag = false;
            if(TriggerByMatrix(other))
                hitFlag = true;
            return hitFlag;
        }

        protected virtual bool TriggerByAllBullet(DYLockObj other)
        {
            var hitFlag = false;
            if(TriggerByMatrix(other))
                hitFlag = true;
            return hitFlag;
        }

        protected virtual bool TriggerByEnemyBullet(DYLockObj other)
        {
            var hitFlag = false;
            if(TriggerByMatrix(other))
                hitFlag = true;
            return hitFlag;
        }

        /// <summary>
        /// TriggerMatrix is keyed by this bullet's DYObject and lists the object types it may hit.
        /// For example, if a hero bullet's list holds only monster types, a contact with the hero
        /// falls through with false.
        /// </summary>
        protected virtual bool TriggerByMatrix(DYLockObj other)
        {
            var hitFlag = false;
            if (DYSceneObj.TriggerMatrix[DYObject].Contains(other.DYObject))
            {
                hitFlag = OnHittedObj(other);
            }
            return hitFlag;
        }


        /// <summary>
        /// A magic crystal still gets the full hit handling but returns false, so it consumes no
        /// penetration or bounce and the bullet goes on through. Other targets first reset
        /// AtkData's per-hit temporary values (FinalDamageVal, Param_ExternTemp back to 1,
        /// DamageType).
        /// </summary>
        protected virtual bool OnHittedObj(DYLockObj hittedObj)
        {
            if (hittedObj.DYObject == DYObject.MagicCrystal)
            {
               OnNormalHit(hittedObj);
               return false;
            }
            else
            {
                AtkData.ClearTempVal();
                return OnNormalHit(hittedObj);
            }
        }

        /// <summary>
        /// Bullets owned by a hero go through OnHitByHero. All others (AI, pet or scene) call
        /// OnHitted directly, wrapped in the pet's pre-hit and after-hit hooks when the sender is a
        /// pet. The target cast to DYAIMonster is null for non-monsters. The hit effect shows only
        /// when the result is true.
        /// </summary>
        private bool OnNormalHit(DYLockObj hittedObj)
        {
            bool hitFlag = false;
            if (AtkData.HeroPlayer != null)
            {
                hitFlag = OnHitByHero(hittedObj);
            }
            else
            {
                (AtkData.Sender as DYBasePet)?.OnPreHit(this, hittedObj as DYAIMonster);
                hitFlag = hittedObj.OnHitted(this);
                (AtkData.Sender as DYBasePet)?.OnAfterHit(this, hittedObj as DYAIMonster);
                // Heal and hit buffs apply only if the target survived this hit.
                if (hittedObj.Live)
                {
                    if (hittedObj is DYAIMonster aImonster)
                    {
                        HandlHitAIEvent(aImonster);
                    }

                    if (hittedObj is HeroPlayer heroPlayer)
                    {
                        HandlHitHeroEvent(heroPlayer);
                    }
                }

                if (AtkData.Sender is DYBasePet)
                {
                    OnHitByPet(hittedObj);
                }
            }

            if (hitFlag)
            {
                AddHittedEffect(hittedObj);
            }
            
            return hitFlag;
        }

        public void HandleBulletModifyByFlag()
        {
            TryModifyByMagicCrystal();
        }

        /// <summary>
        /// Applies the magic crystal upgrade once. It acts only when CrossMagicCrystal is exactly 1
        /// and then sets it to 2, so later calls return early. Example: scale param 0.5, damage
        /// param 0.3 and a MaticCrystalInc buff of 0.1 multiply localScale by 1.6 and Param_Extern
        /// by 1.4. It also adds bounces from MagicCrystalAddBounce and queues the
        /// MaticCrystalHitBuff, using its parameter 1 as the buff id and parameter 0 as the
        /// probability.
        /// </summary>
        void TryModifyByMagicCrystal()
        {
            int count = (int)AtkData.GetFlag(BulletFlag.CrossMagicCrystal);
            if (count != 1)
            {
                return;
            }

            AtkData.SetFlag(BulletFlag.CrossMagicCrystal, count + 1);

            double damageParam = AtkData.GetFlag(BulletFlag.CrossMagicCrystalDamageParam);
            double scale = AtkData.GetFlag(BulletFlag.CrossMagicCrystalScaleParam);
            // Always reads the current battle's hero buffs, whoever owns this bullet.
            var buffMgr = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr;
            float magicCrystalIncParam = buffMgr.GetBuffVal(DYBuffType.MaticCrystalInc);
            tsf.localScale *= (1.0f + (float)scale + magicCrystalIncParam);
            AtkData.MulExternParam((1.0f + (float)damageParam + magicCrystalIncParam));
            int magicCrystalBounceVal = buffMgr.GetBuffValInt(DYBuffType.MagicCrystalAddBounce);
            AddBounceVal(magicCrystalBounceVal);
            DYBaseBuff magicCrystalHitBuff = buffMgr.GetBuff(DYBuffType.MaticCrystalHitBuff);
            if (magicCrystalHitBuff != null)
            {
                AtkData.AddHitBuffInfo(magicCrystalHitBuff.GetParam()[1], magicCrystalHitBuff.GetParam()[0]);
            }
        }

        private bool OnAllHit(DYLockObj hittedObj)
        {
            return false;
        }

        /// <summary>
        /// 宠物子弹
        /// </summary>
        private bool OnHitByPet(DYLockObj sceneObj)
        {
            // Pet bullets broadcast MonsterOnHit for monster targets and always report the hit as
            // counted.
            if (sceneObj is DYAIMonster aiCrrature)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHit, this, aiCrrature);
            }

            return true;
        }

        
        /// <summary>
        /// Hero-owned hit. The beheading roll runs before damage, and OnHitted is skipped if the
        /// target is already dead. It always returns true, so the hit effect plays and penetration
        /// is spent even when the target was already dead.
        /// </summary>
        protected bool OnHitByHero(DYLockObj sceneObj)
        {
            DYAIMonster aiCrrature = sceneObj as DYAIMonster;
            if (aiCrrature != null && sceneObj.Live == true)
            {
                TryBeheadedKill(aiCrrature);
            }
            AtkData.HeroPlayer.OnPreHit(this, aiCrrature);

            if (sceneObj.Live)
            {
                sceneObj.OnHitted(this);
            }
            AtkData.HeroPlayer.OnAfterHit(this, aiCrrature);
            
            // MonsterOnHit is broadcast for every monster target, and MonsterOnHitDeadth as well
            // when the monster is no longer alive after the hit.
            if (aiCrrature != null)
            {
                //被击中之后
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHit, this, aiCrrature);
                if (aiCrrature.Live == false)
                {
                //死亡后
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHitDeadth, this, aiCrrature);
                }
            }

            if (aiCrrature != null && sceneObj.Live == true)
            {
                HandlHitAIEvent(aiCrrature);
            }

            // hitAIBullet is used only when it has exactly 5 entries. The first four follow
            // AddExternBulletImp's layout, and entry 4 picks the spawn point: 0 spawns from this
            // bullet's transform, any other value from the struck object.
            if (BulletItem.hitAIBullet.Length == 5)
            {
                if (BulletItem.hitAIBullet[4] == 0)
                {
                    TryAddExtenrBullet(base.transform, BulletItem.hitAIBullet);
                }
                else
                {
                    TryAddExtenrBullet(sceneObj.transform, BulletItem.hitAIBullet);
                }
                
            }

            // The kill is credited to the bullet's damage type in the pass statistics.
            if (aiCrrature != null && sceneObj.Live == false)
            {
                Global.gApp.CurBattleScene.PassInfo.UpdateDeathAIByDamageType(BulletItem.damageType);
            }
            return true;
        }

        /// <summary>
        /// beheadedKill is [hp threshold, chance] and applies only to Normal monsters. Example:
        /// [0.2, 0.5] kills at once when GetHpParam() is at most 0.2 and the integer roll in
        /// 0..9999 is at most 5000, which is 5001 of the 10000 outcomes.
        /// </summary>
        private void TryBeheadedKill(DYAIMonster aiMonster)
        {
            if (BulletItem.beheadedKill.Length == 2)
            {
                if (aiMonster.AIType == DYAIType.Normal)
                {
                    float hpParam = BulletItem.beheadedKill[0];
                    if (aiMonster.AIData.GetHpParam() <= hpParam && BulletItem.beheadedKill[1] * 10000 >= UnityEngine.Random.Range(0, 10000))
                    {
                        aiMonster.MonsterBeheadedKill();
                    }
                }
            
            }
        }

        private void HandlHitAIEvent(DYAIMonster monster)
        {
            TryAddHp(monster.AIData);
            TryAddHitBuff(monster.BuffMgr, monster, null);
        }
        
        private void HandlHitHeroEvent(HeroPlayer heroPlayer)
        {
            TryAddHp(heroPlayer.HeroData);
            TryAddHitBuff(heroPlayer.BuffMgr, null, heroPlayer);
        }

        /// <summary>
        /// 吸血
        /// </summary>
        private void TryAddHp(DYPlayerData playerData)
        {
            // HitAddHp is [type, amount]: type 0 adds a percentage and any other type a flat
            // amount, applied to the data of the object that was struck.
            if (BulletItem.HitAddHp.Length != 0)
            {
                var addType = EZMath.IDFloatToInt(BulletItem.HitAddHp[0]);
                var addVal = BulletItem.HitAddHp[1];
                if (addType == 0)
                {
                    playerData.AddHpByPercent(addVal);
                }
                else
                {
                    playerData.AddHp(addVal);
                }
            }
        }

        /// <summary>
        /// BulletItem.HitBuff holds [buffId, probability] pairs. A probability is scaled by 100 and
        /// compared with a roll in 0..99: one that converts to 30 passes on rolls 0 through 30. On
        /// monsters the config buffs go through AddMonsterBuff with damage times 2; on heroes they
        /// are added straight to the buff manager.
        /// </summary>
        private void TryAddHitBuff(DYBuffMgr buffMgr, DYAIMonster dYAIMonster, HeroPlayer heroPlayer)
        {
            if (BulletItem.HitBuff.Length != 0)
            {
                if (dYAIMonster != null)
                {
                    for (int i = 0; i < BulletItem.HitBuff.Length; i+=2)
                    {
                        int buffId = EZMath.IDFloatToInt(BulletItem.HitBuff[i]);
                        int val = EZMath.IDFloatToInt(BulletItem.HitBuff[i + 1] * 100);

                        if (val >= UnityEngine.Random.Range(0, 100))
                        {
                            AddMonsterBuff(dYAIMonster, buffId, 2);
                        }
                    }
                }
                else if (heroPlayer != null)
                {
                    for (int i = 0; i < BulletItem.HitBuff.Length; i+= 2)
                    {
                        int buffId = EZMath.IDFloatToInt(BulletItem.HitBuff[i]);
                        int val = EZMath.IDFloatToInt(BulletItem.HitBuff[i + 1] * 100);

                        if (val >= UnityEngine.Random.Range(0, 100))
                        {
                            buffMgr.AddBuff(buffId);
                        }
                    }
                }
            }
            
            // Runtime hit buffs, such as the one TryModifyByMagicCrystal queues, use the same pair
            // layout and roll. They always go to the passed buff manager, for monsters and heroes
            // alike.
            if (AtkData.HitBuff.Count > 0)
            {
                for (int i = 0; i < AtkData.HitBuff.Count; i+= 2)
                {
                    int buffId = EZMath.IDFloatToInt(AtkData.HitBuff[i]);
                    int val = EZMath.IDFloatToInt(AtkData.HitBuff[i + 1] * 100);

                    if (val >= UnityEngine.Random.Range(0, 100))
                    {
                        buffMgr.AddBuff(buffId);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the added buff is a DYAICurseDamageBuff, which is then given
        /// damage based on the hero's main bullet. Example: bulletAtk 100 with a type buff of 0.5
        /// gives 150, damageTimes 2 plus MisfortuneDamage 0.5 gives 2.5, Withered 0.2 scales that
        /// to 3.0, so the curse deals 450 for MisfortuneTime.
        /// </summary>
        public bool AddMonsterBuff(DYAIMonster dYAIMonster, int buffId, double damageTimes)
        {
            var buff = dYAIMonster.BuffMgr.AddBuff(buffId) as DYAICurseDamageBuff;
            if (buff != null)
            {
                var playerData = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                double bulletAtk = playerData.BulletEmitter.GetMainBulletDamageAtk();
                double petAtk =  bulletAtk * (1f + playerData.BuffMgr.GetBuffVal(buff.BuffItem.damageType));
                double damageParam = damageTimes + playerData.BuffMgr.GetBuffVal(DYBuffType.MisfortuneDamage);
                damageParam *= (1f + playerData.BuffMgr.GetBuffVal(DYBuffType.Withered));
                float time = playerData.BuffMgr.GetBuffVal(DYBuffType.MisfortuneTime);
                buff.ResetCurseInfo((float)(petAtk* damageParam), 0, time);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Only Normal-trigger bullets spend penetration. Once m_CurPenetrationVal is at or below 0
        /// it stays there, so each later counted hit goes straight to TryBounce.
        /// </summary>
        protected void CalcBlockVal(DYLockObj hitObj)
        {
            if (this.m_TriggerType == DYTriggerType.Normal)
            {
                CalcPenetrationVal(hitObj);
                if (m_CurPenetrationVal <= 0)
                    TryBounce();
            }
        }

        protected void CalcPenetrationVal(DYLockObj hitObj)
        {
            // With the hero's UnCalcPenetrate buff, a hit that leaves the target dead costs no
            // penetration.
            if (this.AtkData.HeroPlayer != null && hitObj.Live == false && this.AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.UnCalcPenetrate) > 0)
                return;
            // Example: pierceVal 3 against targets with MaxBlockVal 1 reaches 0 on the third hit,
            // which then tries a bounce.
            this.m_CurPenetrationVal -= hitObj.MaxBlockVal;
        }
        
        /// <summary>
        /// Each bounce turns the bullet around, restarts its mover timer and spawns externBullet
        /// from the current position. With no bounces left the bullet is recycled with TriggerObj.
        /// </summary>
        protected void TryBounce()
        {
            if (m_CurBounceVal > 0)
            {
                m_CurBounceVal -= 1;
                Bounce(90);
                (this as DYTrackBullet)?.ResetLiveTime();
                TryAddExtenrBullet(base.transform, BulletItem.externBullet);
                return;
            }
            RecycleBullet(RecycleReason.TriggerObj);
        }
        

        /// <summary>
        /// Returns true when the bullet should stop: static map layer or hero protection. Placed
        /// bullets (PutBullet types) are never stopped here. A shield wall that shows its own hit
        /// effect skips the generic effect.
        /// </summary>
        protected bool PreTrigger(GameObject other, DYLockObj lHSceneObject)
        {
            if (DYSceneObj.PutBullet.Contains(DYObject))
            {
                return false;
            }
            if (other.layer == BattleConfig.StaticMapLayer)
            {
                if (lHSceneObject is DYShiledWall shiledWall)
                {
                    if (shiledWall.AddHitEffect(transform.position))
                    {
                        return true;
                    }
                }

                AddHittedEffect(lHSceneObject);
                return true;
            }

            if (other.layer == BattleConfig.HeroProtection)
            {
                AddHittedEffect(lHSceneObject);
                return true;   
            }
            return false;
        }

        /// <summary>
        /// Normal bullets put the effect at their own position. Other trigger types use the
        /// target's body node and fall back to the bullet's position when it has none. An effect id
        /// of 0 or less shows nothing.
        /// </summary>
        protected void AddHittedEffect(DYLockObj dYLockObj)
        {
            if (HittedEffectId > 0)
            {
                Vector3 pos;
                if (m_TriggerType == DYTriggerType.Normal)
                {
                    pos = transform.position;
                }
                else
                {
                    var tfs = DYBattleUtils.GetBodyNode(dYLockObj.transform);
                    if (tfs != null)
                    {
                        pos = tfs.transform.position;    
                    }
                    else
                    {
                        pos = transform.position;
                    }
                }
                Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(HittedEffectId, pos);
            }
        }
    }
}
