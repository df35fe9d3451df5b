/*
 * Spinning bullet motion: each frame moves forward along local up and turns about local z, so the
 * path curls. Forward speed is copied from m_Speed at Init. Turn rate and its per-second change
 * come from moveParam.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYSpinMove : DYBaseMove
    {
        private float m_FSpeed;
        private float m_RSpeed;
        private float m_RotateSpeedAttenuation;

        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                if (m_CurTime <= m_Bullet.LiveTime)
                {
                    if (m_Speed > 0f)
                    {
                        m_Bullet.transform.Translate((Vector3.up * this.m_FSpeed) * dt, Space.Self);
                        // Rotate takes degrees, so m_RSpeed is in degrees per second.
                        m_Bullet.transform.Rotate(Vector3.forward, dt * this.m_RSpeed, Space.Self);
                        // Linear change: rate 90 with -30 reaches 0 after 3s and then turns the
                        // other way.
                        this.m_RSpeed += this.m_RotateSpeedAttenuation * dt;
                    }
                }
                else
                {
                    m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                }
            }
        }

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            this.m_FSpeed = m_Speed;
            this.m_RSpeed = bullet.BulletItem.moveParam[0];
            this.m_RotateSpeedAttenuation = bullet.BulletItem.moveParam[1];
            Global.Log($"DYSpinMove: m_FSpeed={m_FSpeed},m_RSpeed={m_RSpeed},m_RotateSpeedAttenuation={m_RotateSpeedAttenuation}");
        }
    }
}
