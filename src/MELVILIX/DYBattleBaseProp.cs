/*
 * Drives pooled battle drops, such as experience, level-up books, hearts and items, from spawn to
 * pickup. InitProp reads the drop type from the item config and resets the per-use state.
 * SetHeroLock then either sends UI-bound items straight to the UI or assigns a target for the drop
 * to fly to. DUpdate moves a locked prop toward its target with rising speed and calls AddRes on
 * arrival, which grants the reward once and returns the prop to its manager. Unlocked level-up
 * books keep an off-screen pointer arrow updated through message broadcasts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Drop type ids are matched against the first parameter of a prop's config item. Max equals
    /// the highest id.
    /// </summary>
    public class DYPropType
    {
        public static int Exp = 1;
        public static int ExpLV = 2;
        public static int Heart = 3;
        public static int ExpLVExtern = 4;
        public static int ExpLVBossBook = 5;
        public static int Item = 6;

        public static int Max = 6;
    }

    /// <summary>
    /// Awake must run before SetScaleFactor, Spawn or DeSpawn, because those methods walk the
    /// renderer arrays that Awake collects.
    /// </summary>
    public abstract class DYBattleBaseProp : DYLockObj, IDYDestroy, IDYUpdate, IDYClassPool
    {
        protected bool m_AddResTag = false;

        protected DYLockObj m_LockObj;

        protected Vector3 m_StartPos;

        /// <summary>
        /// The fly time starts at 1 and becomes 2 only once a live target is locked.
        /// </summary>
        protected float m_CurTime = 0, m_FlyTime = 1;
        float _scaleFactor = 1;

        private int m_DropType;

        TrailRenderer[] m_TrailRenderer;
        ParticleSystem[] m_AllParticleSystems;

        public DYBattlePropMgr m_BattlePropMgr;
        public DYBattlePropItem BattlePropItem { get; private set; }
        public int DropType => m_DropType;

        public void Awake()
        {
            m_TrailRenderer = GetComponentsInChildren<TrailRenderer>();
            m_AllParticleSystems = GetComponentsInChildren<ParticleSystem>();
            Extension.SetLayer(gameObject,BattleConfig.PropLayer);
        }

        /// <summary>
        /// The scale is applied relative to the previous factor. Going from 1 to 2 multiplies
        /// everything by 2, and going back to 1 multiplies by 0.5, which restores the original
        /// size.
        /// </summary>
        public void SetScaleFactor(float scaleFactor)
        {
            var factor = scaleFactor / _scaleFactor;
            _scaleFactor = scaleFactor;
            transform.localScale *= factor;
            foreach(var particle in m_AllParticleSystems)
            {
                var main = particle.main;
                main.startSpeedMultiplier *= factor;
                main.startSizeMultiplier *= factor;
                main.gravityModifierMultiplier *= factor;
                particle.transform.localScale *= factor;
            }
            foreach(var trail in m_TrailRenderer)
            {
                trail.startWidth = trail.startWidth * factor;
                trail.endWidth = trail.endWidth * factor;
            }
        }
       
        /// <summary>
        /// Props are pooled, so the timer, lock target, layer and reward flag are all reset here
        /// for each reuse.
        /// </summary>
        public virtual void InitProp(DYBattlePropMgr battlePropMgr, DYBattlePropItem propItem)
        {
            LockObjLive();
            ResetLayer();
            m_CurTime = 0;
            m_AddResTag = false;
            BattlePropItem = propItem;
            m_BattlePropMgr = battlePropMgr;
            m_DropType = EZMath.IDFloatToInt(BattlePropItem.param[0]);
            SetLockObj(null);
            TryBroadGainImportProp();
        }

        // 设置目标
        public bool SetHeroLock(DYLockObj dstObj)
        {
            if (!CanAddProp())
            {
                return false;
            }
            
            // 飞向ui
            if (IsFlayToUI())
            {
                // Items shown in the UI are handed off by broadcast and never get a fly target,
                // yet the call still reports success.
                Global.gApp.gMsgDispatcher.Broadcast<DYBattleBaseProp>(MsgIds.PropItemFly, this);
                return true;
            }            
            if (m_LockObj == null)
            {
                SetLockObj(dstObj);
                m_StartPos = transform.position;
                m_CurTime = 0;
                if (dstObj != null && dstObj.Live)
                {
                    m_FlyTime = 2;
                }
                // Moving the prop to the default layer takes it off the pickup layer, which
                // ResetLayer restores if the pickup is refused.
                Extension.SetLayer(gameObject,BattleConfig.DefaultLayer);
                if(IsShowPropArrow())
                {
                    // Passing null clears this prop's pointer arrow once it is on its way to a
                    // target.
                    Global.gApp.gMsgDispatcher.Broadcast<int, DYBattleBaseProp>(MsgIds.UpdatePointArrowAngle, m_Guid, null);
                }
                return true;
            }
            return false;
        }

        private void SetLockObj(DYLockObj dstObj)
        {
            m_LockObj = dstObj;
        }

        void ResetLayer()
        {
            Extension.SetLayer(gameObject,BattleConfig.PropLayer);
        }

        void Reset()
        {
            m_CurTime = 0;
            ResetLayer();
            SetLockObj(null);
        }

        public virtual void DUpdate(float dt)
        {
            if (m_LockObj != null && m_LockObj.Live)
            {
                // Speed rises from 4 to 32 units per second over the fly time and stays at 32
                // afterwards, because Lerp clamps its ratio. For example, with a fly time of 2 at
                // one second in, a prop moves 18 times dt.
                m_CurTime += dt;
                float rateTime = m_CurTime / m_FlyTime;
                float speed = Mathf.Lerp(4, 32, rateTime) * dt;
                transform.localPosition = Vector3.MoveTowards(gameObject.transform.position, m_LockObj.transform.position, speed);

                // Arrival is a squared distance of 0.01 or less, which is a distance of 0.1.
                if ((gameObject.transform.position - m_LockObj.transform.position).sqrMagnitude <= .01f)
                {
                    AddRes();
                }
            }
            else
            {
                UpdatePropArrow();
            }
        }

        void UpdatePropArrow()
        {
            if (!IsShowPropArrow())
            {
                return;
            }
            // A visible prop clears its arrow. An off-screen prop passes itself so the arrow can
            // point to it, but only while a hero exists.
            if (IsVisableInCamera)
            {
                Global.gApp.gMsgDispatcher.Broadcast<int, DYBattleBaseProp>(MsgIds.UpdatePointArrowAngle, m_Guid, null);
            }
            else
            {
                if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer != null)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.UpdatePointArrowAngle, m_Guid, this);
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast<int, DYBattleBaseProp>(MsgIds.UpdatePointArrowAngle, m_Guid, null);
                }
            }
        }

        bool CanAddProp()
        {
            if (m_DropType == DYPropType.Heart)
            {
                bool bFullHp = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsFullHp();
                // 已满血，血药不捡
                if (bFullHp)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Outside the Normal battle state, only Item drops may still be granted.
        /// </summary>
        bool BattleEndCanAddProp()
        {
            if (Global.gApp.CurBattleScene.BattleState == BattleState.Normal)
            {
                return true;
            }
            else if (m_DropType == DYPropType.Item)//战斗结束后，只能添加物品
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 在此处添加资源
        /// </summary>
        public virtual bool AddRes()
        {
            // The flag makes the reward a one-time grant for each spawn, even though DUpdate keeps
            // calling this on arrival. InitProp clears the flag again.
            if (!m_AddResTag)
            {
                
                if (!CanAddProp())
                {
                    // A heart reaching a full-HP hero is released and put back on the pickup
                    // layer, so a later lock can collect it.
                    Reset();
                    return false;
                }

                if(!BattleEndCanAddProp())
                {
                    // The prop is removed without a reward, and the flag blocks any retry.
                    LockObjDeadth();
                    m_BattlePropMgr.RemoveProp(this);
                    m_AddResTag = true;
                    return false;
                }

                if (m_DropType == DYPropType.Exp)
                {
                    // The second config parameter is the amount for Exp and Heart drops and the
                    // item id for Item drops; items also pass the third parameter.
                    Global.gApp.CurBattleScene.PassInfo.AddExp(BattlePropItem.param[1]);
                }
                else if (m_DropType == DYPropType.ExpLV)
                {
                    Global.gApp.CurBattleScene.PassInfo.OpenBuffUI(new BuffUIInfo() { UIType = BuffUIType.Normal });
                }
                else if (m_DropType == DYPropType.ExpLVExtern)
                {
                    Global.gApp.CurBattleScene.PassInfo.OpenBuffUI(new BuffUIInfo() { UIType = BuffUIType.Extern });
                }
                else if (m_DropType == DYPropType.ExpLVBossBook)
                {
                    Global.gApp.CurBattleScene.PassInfo.OpenBuffUI(new BuffUIInfo() { UIType = BuffUIType.Boss });
                }
                else if (m_DropType == DYPropType.Heart)
                {
                    Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.AddHp(BattlePropItem.param[1]);
                }
                else if (m_DropType == DYPropType.Item)
                {
                    m_BattlePropMgr.GainItemProp(EZMath.IDFloatToInt(BattlePropItem.param[1]), BattlePropItem.param[2]);
                }
                TryBroadGainImportProp();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.GainProp, BattlePropItem, gameObject);
                LockObjDeadth();
                m_BattlePropMgr.RemoveProp(this);
                m_AddResTag = true;
            }
            // Every path in this method returns false.
            return false;
        }

        public void DDestroy()
        {
            LockObjDeadth();
            Global.gApp.gResMgr.DestroyObj(gameObject);
        }

        public string PoolName { get; set; } = string.Empty;

        public virtual void Spawn()
        {
            if(m_TrailRenderer != null)
            {
                foreach(var tr in m_TrailRenderer)
                {
                    tr.Clear();
                    tr.enabled = true;
                }
            }
            for(int i = 0;i<m_AllParticleSystems.Length;i++)
            {
                m_AllParticleSystems[i].Clear();
                m_AllParticleSystems[i].Play();
            }
        }

        public virtual void DeSpawn()
        {
            if(m_TrailRenderer != null)
            {
                foreach(var tr in m_TrailRenderer)
                {
                    tr.Clear();
                    tr.enabled = false;
                }
            }
            // Parking the prop at x 1000 and setting its guid to -1 clears its pooled identity
            // until the next InitProp.
            transform.position = new Vector3(1000,0,0);
            SetGuid(-1);
            for(int i = 0;i<m_AllParticleSystems.Length;i++)
            {
                m_AllParticleSystems[i].Clear();
                m_AllParticleSystems[i].Stop();
            }
        }

        public bool IsShowPropArrow()
        {
            return m_DropType == DYPropType.ExpLVExtern || m_DropType == DYPropType.ExpLVBossBook;
        }

        private bool IsFlayToUI()
        {
            if (m_DropType == DYPropType.Item)
            {
                // An unknown item id yields no config entry, so the item flies to the hero instead
                // of the UI.
                int itemType = EZMath.IDFloatToInt(BattlePropItem.param[1]);
                DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemType);
                if (itemItem != null)
                {
                    return itemItem.showtype == DYItemTypeConstVal.Equipment || itemItem.showtype == DYItemTypeConstVal.WeaponQuality || itemItem.showtype == DYItemTypeConstVal.General;
                }
            }
            return false;
        }

        public void TryBroadGainImportProp()
        {
            // 记录进度
            if (m_DropType != DYPropType.Exp)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.TryRecordProgress);
            }
        }

        public bool HasTarget()
        {
            if (m_LockObj != null && m_LockObj.Live)
            {
                return true;
            }
            return false;
        }

        public bool IsVisableInCamera
        {
            get
            {
                Camera mainCamera = Global.gApp.CurBattleScene.MainCameraCmpt;
                Vector3 objPos = transform.position;
                Vector3 viewPortPos = mainCamera.WorldToViewportPoint(objPos);
                // Viewport z is the depth in front of the camera, so a negative value means the
                // prop is behind it. After the depth checks, x and y must fall within 0 to 1 for
                // the prop to count as on screen.
                if (viewPortPos.z < 0)
                {
                    return false;
                }
                if (viewPortPos.z > mainCamera.farClipPlane)
                {
                    return false;
                }

                if (viewPortPos.x < 0 || viewPortPos.y < 0 || viewPortPos.x > 1 || viewPortPos.y > 1)
                {
                    return false;
                }

                return true;
            }
        }
    }
}
