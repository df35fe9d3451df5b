/*
 * Reads movement input each frame, taking the joystick axes or, when both are zero, the WASD keys.
 * It rotates the input by the battle scene's configured angle and passes it to HeroPlayer.Move.
 * Init must run first: it stores the hero and precomputes the angle's sine and cosine. The rotated
 * axes are kept for IsMoving.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYInputHandler : IDYUpdate
    {
        public float XAxis { get; private set; }
        public float YAxis { get; private set; }

        private float DtAngle = -30;

        private float m_SinVal;
        private float m_CosVal;

        private HeroPlayer m_HeroPlayer;

        public void Init(HeroPlayer heroPlayer)
        {
            m_HeroPlayer = heroPlayer;
            DtAngle = Global.gApp.CurBattleScene.PassData.angle;
            // Converts degrees to radians; for example, 30 becomes about 0.5236.
            DtAngle = (float)(DtAngle * 0.017453292f);

            m_CosVal = Mathf.Cos(DtAngle);
            m_SinVal = Mathf.Sin(DtAngle);
        }

        public void DUpdate(float dt)
        {
            BroadInput(dt);
        }

        private void BroadInput(float dt)
        {
            var xAxis = ETCInput.GetAxis(GameConstVal.Horizontal);
            var yAxis = ETCInput.GetAxis(GameConstVal.Vertical);

            if (xAxis == 0 && yAxis == 0)
            {
                // When both keys of a pair are held, A wins over D and W wins over S.
                if (Input.GetKey(KeyCode.A))
                {
                    xAxis = -1.0f;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    xAxis = 1.0f;
                }

                if (Input.GetKey(KeyCode.W))
                {
                    yAxis = 1.0f;
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    yAxis = -1.0f;
                }
            }

            // Standard 2D rotation, skipped for a zero angle or zero input. With a 90° angle,
            // input (1, 0) becomes about (0, 1).
            if (DtAngle != 0)
            {
                if (xAxis != 0 || yAxis != 0)
                {
                    var xAxis1 = xAxis * m_CosVal - yAxis * m_SinVal;
                    var yAxis1 = yAxis * m_CosVal + xAxis * m_SinVal;
                    xAxis = xAxis1;
                    yAxis = yAxis1;
                }
            }

            XAxis = xAxis;
            YAxis = yAxis;

            m_HeroPlayer.Move(xAxis, yAxis, dt);
        }

        public bool IsMoving()
        {
            // Any axis magnitude of 0.001 or more counts as moving.
            if (Mathf.Abs(XAxis) >= 0.001f || Mathf.Abs(YAxis) >= 0.001f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
