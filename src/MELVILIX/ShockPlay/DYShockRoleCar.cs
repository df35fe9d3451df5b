/*
 * The vehicle the hero rides in the vehicle section. Init tags it as the hero object, creates its
 * movement controller, finds its animator and attaches a car bullet summoned from the hero's
 * emitter with the hero's weapon attack. Move turns steering input into velocity, rotation and a
 * run animation. While the car is moving, each update keeps the hero's transform on the car's
 * position. Stop halts the car for good, since nothing in this class clears m_IsStop.
 */
using UnityEngine;


namespace MELVILIX.ShockPlay
{
    public class DYShockRoleCar : BasePlayer
    {
        DYShockCarMoveCtrl m_MoveCtrl;
        HeroPlayer m_HeroPlayer;
        Animator m_Animator;
        bool m_IsStop;

        public void Init()
        {
            DYObject = MELVILIX.DYObject.Hero;
            m_HeroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            m_MoveCtrl = new DYShockCarMoveCtrl();
            m_MoveCtrl.Init(this);
            InitAnimator();
            AddBullet();
        }

        void InitAnimator()
        {
            m_Animator = GetComponentInChildren<Animator>();
            if (m_Animator == null)
            {
                Global.LogError("not found [Animator] in the car !!");
            }
        }


        private void AddBullet()
        {
            // Requires a CarBullet child; the bullet is parented to it without keeping world
            // position, so it rides with the car.
            var bulletNode = transform.Find("CarBullet");
            double atk = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
            var bullet = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BulletEmitter.SummonBullet(DYShockConstVal.CarBulletID, atk);
            bullet.transform.SetParent(bulletNode.transform, false);
            bullet.Init(bulletNode.transform, 0, 0);
        }

        public void Move(float sx, float sy, float dt)
        {
            if (m_IsStop)
            {
                return;
            }

            // Steering is clamped to plus or minus one third.
            float min = -0.33333334f;
            float max = 0.33333334f;

            if (sx < min)
            {
                sx = min;
            }

            if (sx > max)
            {
                sx = max;
            }

            // Forward speed is whatever the steering leaves: sx 0.5 is clamped to 0.333 and gives
            // sy 0.667, which the move controller scales by 25 to a velocity of about (8.33,
            // 16.67).
            sy = 1 - Mathf.Abs(sx);

            Vector3 speedVec = new Vector3(sx, sy);
            m_MoveCtrl.CalcRotate(speedVec, dt);
            m_MoveCtrl.SetSpeed(speedVec);

            CalcRunAnim(sx);
        }

        /// <summary>
        /// The sign of the steering picks the right, left or straight run animation.
        /// </summary>
        void CalcRunAnim(float sx)
        {
            if (sx > 0)
            {
                PlayAnim(DYShockCarAnimName.RRun);
                return;
            }

            if (sx < 0)
            {
                PlayAnim(DYShockCarAnimName.LRun);
                return;
            }

            PlayAnim(DYShockCarAnimName.Run);
        }


        /// <summary>
        /// After Stop, Move returns early and DUpdate no longer moves the hero with the car.
        /// </summary>
        public void Stop(float dt = 0)
        {
            m_IsStop = true;
            Vector3 speed = new Vector3();
            m_MoveCtrl.SetSpeed(speed);
            PlayAnim(DYShockCarAnimName.Idle);
        }

        public void PlayAnim(string animName)
        {
            // Needs the animator found by InitAnimator; the name must be a state in it.
            m_Animator.Play(animName);
        }


        public void SetPosition(Vector2 pos)
        {
            transform.position = pos;
        }

        public Vector2 GetPosition()
        {
            return transform.position;
        }

        public void SetRotate(Vector3 rotate)
        {
            transform.localEulerAngles = rotate;
        }

        public Vector3 GetRotate()
        {
            return transform.localEulerAngles;
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public Vector2 GetAniPoint()
        {
            // Requires an AniPoint child; DYShockAniGetOn walks the hero to this point.
            return transform.Find("AniPoint").position;
        }

        public override void DUpdate(float dt)
        {
            if (!m_IsStop)
            {
                m_HeroPlayer.transform.position = GetPosition();
            }
        }

        public override void DDestroy()
        {
        }
    }
}
