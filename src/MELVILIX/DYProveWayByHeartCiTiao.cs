/*
 * Each monster killed by a hero bullet broadcasts the first parameter as ReduceHolyCd.
 * DYHolyShieldCiTiao adds that amount to its cooldown reduction until its next shield.
 */
namespace MELVILIX
{
    public class DYProveWayByHeartCiTiao : DYTriggerEventCiTiao
    {
        private float m_ReduceCd;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_ReduceCd = (float)GetCitiaoParam()[0];
        }

        protected override void TriggerSucess()
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReduceHolyCd, m_ReduceCd);
        }

        protected override bool OnMonsterOnHitDeadth(DYAtkBullet bullet, DYAIMonster aIMonster)
        {
            TriggerSucess();
            return false;
        }
    }
}
