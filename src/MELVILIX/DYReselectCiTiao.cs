/*
 * Opens the normal buff selection UI once, on the first update after more than 0.1 seconds, and
 * saves whether it has done so. Restoring a saved pass therefore does not open it again.
 */
namespace MELVILIX
{
    public class DYReselectCiTiao : DYBattleCiTiaoBaseItem
    {
        private float m_CurTime = 0;
        private bool m_Select = false;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_CurTime = 0;
            m_Select = false;
        }
        public override void DUpdate(float dt)
        {
            if (!m_Select)
            {
                m_CurTime += dt;
                // The check is strictly greater than 0.1, so a single update of exactly 0.1
                // seconds waits for the next one.
                if (m_CurTime > 0.1f)
                {
                    m_Select = true;
                    Global.gApp.CurBattleScene.PassInfo.OpenBuffUI(new BuffUIInfo() { UIType = BuffUIType.Normal });
                }
            }
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            if (m_Select)
            {
                passCitiaoDTOItem.Param1 = 1;
            }
            else
            {
                passCitiaoDTOItem.Param1 = 0;
            }
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            // The 0.1 threshold treats a stored 1 as true; a stored 0 leaves the flag as Init set
            // it.
            if (passCitiaoDTOItem.Param1 > 0.1)
            {
                m_Select = true;
            }
        }



    }
}
