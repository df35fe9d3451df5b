/*
 * Counts monster deaths and, each time the count reaches specialtriggerParam[0], spawns item
 * m_DropId at the dying monster's position while drops remain. TriggerSucess is empty, so drops
 * come only from the death hook. Recording saves the remaining drops but not the kill counter, so
 * a restored item starts counting kills from zero.
 */
namespace MELVILIX
{
    // 怪物死亡累计到一定数量时掉落指定物品，掉落次数有上限
    public class DYTriggerDropPropCiTiao:DYTriggerEventCiTiao
    {
        private int m_MaxTriggerTimes = 1;
        private int m_DeadthCount = 0;
        private int m_DropId = -1;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_MaxTriggerTimes = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DropId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
        }

        protected override void TriggerSucess()
        {
            
        }

        protected override bool OnTriggerAIDeadth(DYAIMonster aiMonster)
        {
            m_DeadthCount++;
            // Example: with a threshold of 4 and a budget of 2, kills 4 and 8 drop items, and kill
            // 12 drops nothing.
            int mod = EZMath.IDDoubleToInt(CiTiaoItem.specialtriggerParam[0]);
            if (m_DeadthCount >= mod)
            {
                // Extra kills carry over; the counter keeps rising after the drop budget is spent.
                m_DeadthCount -= mod; 
                TryAddProp(aiMonster);
            }
            return false;
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            passCitiaoDTOItem.Param1 = m_MaxTriggerTimes;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            // The saved value replaces the budget loaded in Init.
            m_MaxTriggerTimes = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
        }

        private void TryAddProp(DYAIMonster aiMonster)
        {
            if (m_MaxTriggerTimes > 0)
            {
                Global.gApp.CurBattleScene.BattlePropMgr.AddProp(aiMonster.transform.position, m_DropId);
                // The budget drops only when an item is actually spawned.
                m_MaxTriggerTimes--;
            }
        }
    }
}
