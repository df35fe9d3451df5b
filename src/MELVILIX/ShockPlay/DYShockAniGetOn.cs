/*
 * Plays the get-on-car step. Each update moves the hero toward the car's AniPoint while shrinking
 * it. Once the hero's y passes that point, the hero snaps to it and the hero and car play their Up
 * animations. After two seconds the game switches to camera 2 and reports completion.
 */
using System;
using UnityEngine;


namespace MELVILIX.ShockPlay
{
    public class DYShockAniGetOn : DYShockAnimation
    {
        private Vector3 m_CarAniPoint;
        private bool m_IsPlaying = false;
        private float m_BodyScale = 0;

        public override void Init(Action cb, DYShockRoom room)
        {
            base.Init(cb, room);
            m_CarAniPoint = m_Car.GetAniPoint();
            m_BodyScale = 1f;
            var battleUi = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            battleUi?.PlayUIUnShow();
        }

        public override void DUpdate(float dt)
        {
            // Once boarding starts, updates stop moving the hero, so GetOn runs only once.
            if (m_IsPlaying) return;
            // Only y is compared, so the hero is taken to have arrived when it moves above the
            // point, whatever its x.
            if (m_Hero.GetPos().y > m_CarAniPoint.y)
            {
                m_Hero.transform.position = m_CarAniPoint;

                m_IsPlaying = true;
                GetOn();
            }
            else
            {
                Move(dt);
            }
        }

        private void Move(float dt)
        {
            Vector2 direction = (m_CarAniPoint - m_Hero.GetPos()).normalized;
            m_Hero.MoveCtrol.SetSpeed(direction, m_Hero.GetMoveSpeed());

            m_Hero.AtkFight.CalcMoveRotation(direction, dt);
            m_Hero.AnimCtrol.PlayUAnim(DYAnimName.Run2, false);

            if (m_BodyScale > 0)
            {
                // Scale drops by dt each frame, so starting from 1 it reaches 0, clamped, after
                // about one second of movement.
                m_BodyScale = MathF.Max(0, m_BodyScale - dt);
                m_Hero.ForceUpdateBodyScale(m_BodyScale);
            }
        }

        private void GetOn()
        {
            //播放动画
            Global.gApp.gCamCompt.GetComponentInChildren<MoveToBoss>().StartShowCarOnAnim();
            m_Hero.AnimCtrol.PlayUAnim(DYAnimName.Up, false);
            m_Car.PlayAnim(DYShockCarAnimName.Up);
            // GetOnOver switches the camera and completes after this 2-second timer.
            m_MapMgr.GetTimerMgr().AddTimer(2f, 1, GetOnOver);
        }

        private void GetOnOver(float arg1, bool arg2)
        {
            m_MapMgr.ChangeCamera(2);
            OnComplete();
        }

        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
