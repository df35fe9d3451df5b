/*
 * Builds pooled bullets for a pet. The damage factor comes from the pet's buffs and the pet is set
 * as sender. Scale, penetration and bounce go back to the bullet's own base values, with no hero
 * buffs. SummonBullet prepares a new bullet, and ReclcBulletInfo recomputes one that already
 * exists.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPetBulletEmitter
    {
        private HeroPlayer m_HeroPlayer;
        private DYBasePet m_Pet;

        public DYPetBulletEmitter(HeroPlayer player, DYBasePet pet)
        {
            m_HeroPlayer = player;
            m_Pet = pet;
        }

        public DYTrackBullet SummonBullet(int bulletId,  double atk)
        {
            DYTrackBullet heroBullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            CalcAtkParam(heroBullet, heroBullet.BulletItem, atk);
            CalcBuffInfo(heroBullet);
            heroBullet.AtkData.TiggerBulletBuff = false;
            heroBullet.AtkData.TiggerMagicCrystal = true;
            return heroBullet;
        }

        public void ReclcBulletInfo(DYTrackBullet dYAtkBullet,  double atk)
        {
            // Clearing AtkData first drops any earlier sender and flags before the values are
            // rebuilt; unlike SummonBullet, the magic-crystal trigger ends up off.
            dYAtkBullet.AtkData.Clear();
            CalcAtkParam(dYAtkBullet, dYAtkBullet.BulletItem, atk);
            CalcBuffInfo(dYAtkBullet);
            dYAtkBullet.AtkData.TiggerBulletBuff = false;
            dYAtkBullet.AtkData.TiggerMagicCrystal = false;
        }

        private void CalcAtkParam(DYTrackBullet heroBullet, DYBulletCfgItem bulletCfgItem, double atk)
        {
            // A pet BulletDamageInc of 0.3 with no damage-type buff gives 1.3; there is no curve
            // bonus or cap like the hero's.
            double dmg = 1.0f + m_Pet.BuffMgr.GetBuffVal(DYBuffType.BulletDamageInc) + m_Pet.BuffMgr.GetBuffVal(bulletCfgItem.damageType);
            heroBullet.SetData(atk, dmg);
            heroBullet.AtkData.Pet = m_Pet;
            heroBullet.AtkData.Sender = m_Pet;
           
        }

        private void CalcBuffInfo(DYTrackBullet heroBullet)
        {
            heroBullet.transform.localScale = Vector3.one;
            heroBullet.SetCurPenetrationVal(heroBullet.MaxPenetrationVal);
            heroBullet.SetBounceVal(heroBullet.MaxBounceVal);
        }
    }
}
