/*
 * Common state and life cycle of a buff. Init runs once at setup and may show an effect: played
 * once at the buff node, or kept attached through a node the buff owns or through the manager.
 * DUpdate then adds elapsed time each frame, and when it reaches KeepTime the buff asks its
 * manager to remove it. BuffDestroy releases the attached effect on its first call only. BuffReset
 * handles reapplication, either replacing the value or stacking it up to the item's limit.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYBaseBuff : IDYUpdate
    {
        public DYBuffItem BuffItem { get; set; }
        public float CurTime { get; set; }
        public float KeepTime { get; set; }
        public float CurVal { get; set; }
        /// <summary>
        /// Raised by one in Init and on each stacking reset while still below BuffItem.limit.
        /// </summary>
        public int BuffTimes { get; set; }
        protected DYEffectNode m_BuffEffect;
        public bool IsDestroyed { get; protected set; }

        private DYBuffMgr m_BaseBuffMgr;

        protected void Init(DYBuffMgr lHBaseBuffMgr, float keepTime, float val)
        {
            IsDestroyed = false;
            m_BaseBuffMgr = lHBaseBuffMgr;
            // An effect is shown only when the item lists at least an effect id and a mode: mode 0
            // plays once at the buff node, and mode 1 keeps an effect attached.
            if (BuffItem.effect.Length >= 2)
            {
                Transform playerTsf = m_BaseBuffMgr.GetPlayerTsf().transform;
                Transform buffNode = DYBattleUtils.GetBuffNode(playerTsf);
                // Falls back to the owner's own transform when it has no buff node.
                if (buffNode == null) buffNode = playerTsf;
                if (BuffItem.effect[1] == 0)
                {
                    DYEffectNode effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(GetEffectId());
                    effectNode.Tsf.position = buffNode.transform.position;
                    effectNode.Tsf.localRotation = Quaternion.identity;
                    effectNode.ZMWave_Play();
                }
                else if (BuffItem.effect[1] == 1)
                {

                    // An additive effect gets its own node, parented to the buff node and held in
                    // m_BuffEffect. Otherwise playback is left to the manager, keyed by buff id
                    // and effect id.
                    if (IsEffectAdditive())
                    {
                        m_BuffEffect = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(GetEffectId());
                        m_BuffEffect.Tsf.SetParent(buffNode, false);
                        m_BuffEffect.Tsf.localPosition = Vector3.zero;
                    }
                    else
                    {
                        m_BaseBuffMgr.PlayEffectWithBind(GetBuffId(), GetEffectId());
                    }
                }
            }
            KeepTime = keepTime;
            CurTime = 0f;
            SetBuffVal(val);
            BuffTimesInc();
        }
        /// <summary>
        /// Fetched on first use and cached, so later calls return the same array.
        /// </summary>
        float[] param;
        public float[] GetParam()
        {
            if (param == null)
            {
                param = DYDataReplaceUtils.GetBattleBuffParam(BuffItem);
            }
            return param;
        }

        /// <summary>
        /// buff重置
        /// </summary>
        /// <param name="val">增加的值</param>
        /// <returns>重置buff成功返回true 失败返回false</returns>
        virtual public bool BuffReset(float keepTime, float val)
        {
            KeepTime = keepTime;
            CurTime = 0f;
            // addType 0 replaces the value. addType 1 stacks, e.g. CurVal 5 plus 5 gives 10 while
            // BuffTimes is under the limit; after that only the timer restarts. Any other addType
            // also just restarts the timer.
            if (BuffItem.addType == 0)
            {
                SetBuffVal(val);
            }
            else if (BuffItem.addType == 1)
            {
                if (BuffTimes < BuffItem.limit)
                {
                    SetBuffVal(CurVal + val);
                    BuffTimesInc();
                }
            }
            // Reports success in every case, including when stacking is capped.
            return true;
        }
        /// <summary>
        /// 次数++
        /// </summary>

        virtual protected void BuffTimesInc()
        {
            BuffTimes++;
        }

        public void ResetBuffTime(float curTime)
        {
            CurTime = curTime;
        }
        virtual public float GetBuffVal()
        {
            return CurVal;
        }
        virtual public void SetBuffVal(float val)
        {
            CurVal = val;
        }

        /// <summary>
        /// 每一帧的更新逻辑
        /// </summary>
        virtual public void DUpdate(float dt)
        {
            CurTime += dt;
            // On expiry the buff asks its owning manager to remove it rather than destroying
            // itself here.
            if (CurTime >= KeepTime)
            {
                RemoveBuff();
            }
        }

        public void MulBuffKeepTime(float val)
        {
            KeepTime *= val;
        }

        public void SetBuffKeepTime(float keepTime)
        {
            KeepTime = keepTime;
        }
        /// <summary>
        /// 销毁Buff
        /// </summary>
        public void RemoveBuff()
        {
            m_BaseBuffMgr.RemoveBuff(this, BuffItem);
        }

        private int GetEffectId()
        {
            // Returns 0 when the item has fewer than two effect entries, matching the guard in
            // Init.
            if (BuffItem.effect.Length < 2) return 0;
            return BuffItem.effect[0];
        }
        private int GetBuffId()
        {
            return BuffItem.id;
        }
        private bool IsEffectAdditive()
        {
            // Additive only when there is a third effect entry greater than 0.
            return BuffItem.effect.Length > 2 && BuffItem.effect[2] > 0;
        }
        /// <summary>
        /// 销毁Buff
        /// </summary>
        virtual public bool BuffDestroy()
        {
            // IsDestroyed makes this run once: later calls return false and touch nothing, and
            // subclasses rely on that to do their own cleanup once.
            if (!IsDestroyed)
            {
                if (m_BuffEffect != null)
                {
                    m_BuffEffect.StopAndRecycleEffect();
                    m_BuffEffect = null;
                }
                // Called even when no bound effect was played; with fewer than two effect entries
                // the manager receives effect id 0.
                m_BaseBuffMgr.StopEffectWithBind(GetBuffId(), GetEffectId());
                IsDestroyed = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        virtual public void CalcBuffValEnd()
        { 
        }
    }
}
