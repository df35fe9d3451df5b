/*
 * Holds the hero's HP, taking maximum HP from the player attribute manager. Every HP or max-HP
 * change is broadcast with both the max and current values. Unlike the monster's version,
 * CalcDamage here applies the bullet's damage to the hero right away, with no crits. A positive
 * heal on a non-shadow hero also attaches a cached effect to the hero.
 */
using UnityEngine;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class DYHeroData : DYPlayerData
    {
        private HeroPlayer m_HeroPlayer;

        public void InitPlayerData(HeroPlayer player)
        {
            m_HeroPlayer = player;
            double srcMaxHp = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(AttrType.Hp);
            CalcMaxHp(srcMaxHp);
            RegisterListener();
        }

        void CalcMaxHp(double maxHp)
        {
            SetMaxHp(maxHp);
            SetCurHp(m_MaxHp);
        }

        public override double CalcDamage(DYAtkBullet atkBullet)
        {
            // Damage is the bullet's attack times its damage parameter. It is subtracted from HP
            // at once, and the same value is returned and stored on the bullet.
            double staticDamage = atkBullet.AtkData.BulletAtk * atkBullet.AtkData.DamageParam;
            DamageData damageData = DamageData.GetDamageData();
            damageData.AtkBullet = atkBullet;
            OnDamageByVal(atkBullet.AtkData.BulletAtk * atkBullet.AtkData.DamageParam, damageData);

            atkBullet.AtkData.FinalDamageVal = staticDamage;
            return staticDamage;
        }

        public override bool OnDamageByVal(double damage, DamageData damageData)
        {
            // The value is subtracted as given, so a negative value raises HP, though never above
            // the maximum.
            double dstHp = m_Hp - damage;
            SetCurHp(dstHp);
            return true;
        }

        protected override void SetCurHp(double hp)
        {
            base.SetCurHp(hp);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroHpChange, m_MaxHp, m_Hp);
        }

        protected override void SetMaxHp(double maxHp)
        {
            base.SetMaxHp(maxHp);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroMaxHpChange, m_MaxHp, m_Hp);
        }


        public override void AddHp(double hp)
        {
            base.AddHp(hp);

            // Only real heals on a non-shadow hero attach effect node 1004 from the cache at the
            // hero's origin.
            if (hp > 0 && !m_HeroPlayer.ShadowPlayer)
            {
                DYEffectNode effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(1004);
                effectNode.transform.SetParent(m_HeroPlayer.transform, false);
                effectNode.transform.localPosition = Vector3.zero;
                effectNode.ZMWave_SetTimeScale(1f);
            }
        }

        /// <summary>
        /// Sets HP directly, clamped to the range 0 to max, without adding to the healing total
        /// that AddHp keeps.
        /// </summary>
        public void SyncHp(double hp)
        {
            SetCurHp(hp);
        }

        public override double GetDef()
        {
            return 0f;
        }

        private void RegisterListener()
        {
        }

        private void RemoveListener()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
            RemoveListener();
        }


        protected override double GetDamageParam(DYAtkBullet atkBullet)
        {
            return atkBullet.AtkData.DamageParam;
        }
    }
}
