/*
 * Arcing bullet path: the position lerps from start to end over LiveTime while z is lowered by a
 * fixed curve times height. The bullet is recycled once normalised time passes 1.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYCurveMove : DYBaseMove
    {
        private AnimationCurve m_Curve;
        private float height = 10f;

        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                float time = m_CurTime / m_Bullet.LiveTime;
                if (time <= 1)
                {
                    var pos = Vector3.Lerp(m_StartPos, m_EndPos, time);
                    var currHeight = m_Curve.Evaluate(time);
                    // The curve is 0 at both ends and about 0.15 near t 0.154, so with height 10 z
                    // dips by roughly 1.5 there.
                    pos.z = pos.z - currHeight * height;
                    // Looking before moving turns the bullet toward the point it is about to take.
                    this.m_Bullet.transform.LookAt(pos, this.m_Bullet.transform.forward);
                    this.m_Bullet.transform.position = pos;

                }
                else
                {
                    m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                }
            }
        }

        protected override void InitOnce()
        {
            var arr = new Keyframe[3];
            arr[0] = new Keyframe(0.000f, 0.000f);
            arr[0].time = 0;
            arr[0].value = 0;
            arr[1] = new Keyframe(0.154f, 0.150f) { inWeight = 0.396f, outWeight = 0.333f };
            arr[2] = new Keyframe(1.000f, 0.000f) { inWeight = 0.090f, outWeight = 0.000f };
            m_Curve = new AnimationCurve(arr);
        }
    }
}
