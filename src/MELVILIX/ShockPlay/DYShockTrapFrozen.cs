/*
 * Trap that spawns its hero bullet as configured and its monster bullet with zero attack through
 * the base's timed creation; everything else is inherited from DYShockTrap.
 */
namespace MELVILIX.ShockPlay
{
    public class DYShockTrapFrozen : DYShockTrap
    {
        public override void Init()
        {
            base.Init();
        }

        protected override void CreateBulletImp(float dt, bool end)
        {
            // 角色走到这个区域，会激活角色的Buff，从而导致速度下降
            if (m_HeroBulletID > 0)
            {
                CreateHeroBullet(m_HeroBulletID);
            }

            // 本身是带伤害的子弹，但是要求伤害为0
            if (m_MonsterBulletID > 0)
            {
                CreateMonsterBullet(m_MonsterBulletID, 0);
            }
        }
    }
}
