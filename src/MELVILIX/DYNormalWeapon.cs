/*
 * A standard hero weapon that adds buff values on top of the config counts. The BulletCount buff
 * adds bullets per row, and the curve buffs scale and extend the number of curves. The angle and
 * position offsets stay as in the base weapon.
 */
namespace MELVILIX
{
    /// <summary>
    /// 普通武器
    /// </summary>
    public class DYNormalWeapon : DYHeroWeapon
    {
        protected override float GetAngleOffset()
        {
            return base.GetAngleOffset();
        }
        protected override int GetBulletCount()
        {
            // Example: a config bulletNum of 2 plus a BulletCount buff of 1 gives 3 bullets per
            // curve.
            return EZMath.IDFloatToInt(base.GetBulletCount() + m_BuffPlayer.BuffMgr.GetBuffValInt(DYBuffType.BulletCount));
        }

        /// <summary>
        /// Example: base 3 with BulletCurveBaseTimes 1 gives 6, and a BulletCurve buff of 2 makes
        /// 8. If BulletCurveIncByBuffCount is present and there are 3 BulletCurve buffs, 2 more are
        /// added, for 10.
        /// </summary>
        public override int GetBulletCurves()
        {
            int newCurves = m_BuffPlayer.BuffMgr.GetBuffValInt(DYBuffType.BulletCurve);
            float calcCurves = base.GetBulletCurves() * (m_BuffPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletCurveBaseTimes) + 1) + newCurves;
            if (newCurves > 0 && m_BuffPlayer.BuffMgr.HasBuffByType(DYBuffType.BulletCurveIncByBuffCount))
            {
                var buffCnt = m_BuffPlayer.BuffMgr.GetBuffCount(DYBuffType.BulletCurve);
                if (buffCnt > 0)
                {
                    calcCurves += buffCnt - 1;
                }
            }

            int retCurves = EZMath.IDFloatToInt(calcCurves);
            // HeroBulletCurveChange is broadcast when the count changes, except from 0, so the call in
            // Init only records the value. Any call to this method can broadcast.
            if (retCurves != mLastBulletCurveCount)
            {
                if (mLastBulletCurveCount != 0)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroBulletCurveChange, retCurves);
                }
                mLastBulletCurveCount = retCurves;
            }
            return retCurves;
        }

        protected override float GetPosOffset()
        {
            return base.GetPosOffset();
        }
    }
}
