/*
 * Plays the get-off-car step of the vehicle section: it shows the battle UI, hides the car, spawns
 * an effect at the hero, restores the hero's body scale to 1, starts the camera's car-off
 * animation, shows the hero and switches to camera 1. It reports completion after a single
 * 0.9-second timer fires.
 */
using System;
using UnityEngine;


namespace MELVILIX.ShockPlay
{
    public class DYShockAniGetOff : DYShockAnimation
    {
        private bool m_IsPlaying = false;
        private Vector3 m_ParkPoint;

        public override void Init(Action cb, DYShockRoom room)
        {
            base.Init(cb, room);
            var battleUi = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            battleUi?.PlayUIShow();
            m_Car.SetActive(false);
            Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(1015, m_Hero.transform.position);
            m_Hero.ForceUpdateBodyScale(1f);

            Global.gApp.gCamCompt.GetComponentInChildren<MoveToBoss>().StartShowCarOffAnim();
            m_Hero.gameObject.SetActive(true);
            m_MapMgr.ChangeCamera(1);
            // Completion waits for this timer, so the callback given to Init runs 0.9 seconds
            // later.
            m_MapMgr.GetTimerMgr().AddTimer(0.9f, 1, OnDelayOver); 
        }

        private void OnDelayOver(float arg1, bool arg2)
        {
            OnComplete();
        }

        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
