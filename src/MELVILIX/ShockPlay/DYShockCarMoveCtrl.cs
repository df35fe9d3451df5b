/*
 * Drives the role car's Rigidbody2D. SetSpeed scales a direction vector by a fixed speed of 25 and
 * sets it as the velocity, and CalcRotate turns the car toward the direction of travel.
 */
using UnityEngine;


namespace MELVILIX.ShockPlay
{
    public class DYShockCarMoveCtrl
    {
        DYShockRoleCar m_RoleCar;
        Rigidbody2D m_Rigidbody2D;
        HeroPlayer m_HeroPlayer;

        public void Init(DYShockRoleCar roleCar)
        {
            m_HeroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            m_RoleCar = roleCar;
            // Expects a Rigidbody2D on the car's own object.
            m_Rigidbody2D = roleCar.gameObject.GetComponent<Rigidbody2D>();
        }

        public void SetSpeed(Vector3 speedVec)
        {
            // A direction of (0, 1) becomes a velocity of (0, 25); a zero vector stops the car.
            speedVec *= CalcSpeed();

            SetRigdBodySpeed(speedVec);
        }

        void SetRigdBodySpeed(Vector3 speed)
        {
            m_Rigidbody2D.velocity = speed;
        }

        public void CalcRotate(Vector3 speedVec, float dt)
        {
            // Passes the car's current z angle and dt * 5 to DYMath.CalcAngle and applies the
            // returned angle as the car's z rotation.
            var rotate = DYMath.CalcAngle(speedVec, m_RoleCar.GetRotate().z, 1f, dt * 5f, false);
            m_RoleCar.SetRotate(new Vector3(0, 0, rotate));
        }

        private float CalcSpeed()
        {
            return 25f;
        }
    }
}
