/*
 * Every summoned bullet gets the first parameter as an extra attack parameter and is scaled up by
 * the second.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 雷电专精
    /// </summary>
    public class DYLightningMasterCiTiao : DYTriggerEventCiTiao
    {
        private double m_DamageVal;
        private float m_ScaleParam;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_DamageVal = GetCitiaoParam()[0];
            m_ScaleParam = (float)GetCitiaoParam()[1];
        }

        protected override bool OnSummonBullet(DYBaseBullet baseBullet)
        {
            baseBullet.AtkData.AddExternParam(m_DamageVal);
            // Scaling is relative to the current scale: 0.5 turns a scale of 2 into 3.
            baseBullet.transform.localScale = baseBullet.transform.localScale * (1 + m_ScaleParam);
            return true;
        }

        protected override void TriggerSucess()
        {
        }
    }
}
