/*
 * Base class for the vehicle boarding animations. Init stores the completion callback and caches
 * the hero, the role car and the vehicle-section map manager from the current battle scene, so
 * subclasses can use them. OnComplete ends the map manager's animation state and invokes the
 * callback.
 */
using System;

namespace MELVILIX.ShockPlay
{
    /// <summary>
    /// 冲击波动画的的虚类, 上下车的动画都继承了这个类
    /// </summary>
    public class DYShockAnimation : IDYDestroy, IDYUpdate
    {
        protected HeroPlayer m_Hero;
        protected DYShockRoleCar m_Car;
        protected DYShockMapMgr m_MapMgr;
        protected DYShockRoom m_Room;
        protected Action m_CompleteCB;

        public virtual void Init(Action cb, DYShockRoom room)
        {
            m_CompleteCB = cb;
            m_Hero = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            m_Car = Global.gApp.CurBattleScene.ShockMapMgr.GetRoleCar();
            m_MapMgr = Global.gApp.CurBattleScene.ShockMapMgr;
            m_Room = room;
        }

        public virtual void DUpdate(float dt)
        {
        }

        public virtual void OnComplete()
        {
            m_MapMgr.EndPlayAni();
            m_CompleteCB?.Invoke();
            // Clearing the callback means a second OnComplete does not invoke it again.
            m_CompleteCB = null;
        }

        public virtual void DDestroy()
        {
        }
    }
}
