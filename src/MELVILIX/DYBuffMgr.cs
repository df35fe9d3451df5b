/*
 * Abstract per-owner buff manager. It looks buff configs up by id, enforces each config's stack
 * limit, builds buffs through DYBuffFactory and groups them by buff type in BuffMap. For each type
 * it keeps a DYBuffVal holding the sum of its buffs' values; this is rebuilt after every add and
 * remove and is what HasBuffByType and GetBuffVal read. Subclasses supply InitBuff and can hook
 * TryAddBuff, AddBuffEnd and RemoveBuffEnd. It also reference-counts one effect node per buff id,
 * so a bound effect stays attached while several holders share it.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// BuffMgr的基类
    /// </summary>
    public abstract class DYBuffMgr : IDYUpdate 
    {
        /// <summary>
        /// The owner of these buffs. Its Live flag gates adding buffs and queuing extern buffs, and
        /// its transform hosts bound effects.
        /// </summary>
        private DYLockObj m_LockObj;

        private bool m_UnReceiveBuff;//是否不接受buff
        
        /// <summary>
        /// Buff id mapped to the number of PlayEffectWithBind calls not yet matched by
        /// StopEffectWithBind.
        /// </summary>
        private readonly Dictionary<int, int> _effectRef = new Dictionary<int, int>();

        /// <summary>
        /// Buff id mapped to the effect node attached for it. The node is recycled when its count
        /// in _effectRef reaches zero.
        /// </summary>
        private readonly Dictionary<int, DYEffectNode> _effectCache = new Dictionary<int, DYEffectNode>();

        /// <summary>
        /// Passed to the factory with the config each time a buff is created.
        /// </summary>
        private int mSrc;

        public DYBuffMgr(DYLockObj lockObj, int src)
        {
            m_UnReceiveBuff = false;
            m_LockObj = lockObj;
            mSrc = src;
            m_BuffVal = new Dictionary<int, DYBuffVal>();
            BuffMap = new DYSafeMap<int, DYSafeList<DYBaseBuff>>();
        }

        public void DUpdate(float dt)
        {
            // Extern buffs queued by removals are added first, then the queue is cleared, and only
            // then does every buff tick.
            for (int i = 0; i < m_ExternBuff.Count; i++)
            {
                var itemVal = m_ExternBuff[i];
                AddBuff(itemVal);
            }
            m_ExternBuff.Clear();
            BuffMap.DUpdate(dt);
        }

        public void SetUnReceiveBuff(bool enable)
        {
            m_UnReceiveBuff = enable;
        }

        /// <summary>
        /// 添加Buff
        /// </summary>
        /// <param name="buffId"></param>
        /// <returns></returns>
        public DYBaseBuff AddBuff(int buffId)
        {
            // While SetUnReceiveBuff(true) is in effect, every add returns null, including queued
            // extern buffs, and nothing is looked up.
            if (m_UnReceiveBuff)
                return null;
            if (buffId > 0)
            {   
                DYBuffItem buffItem = Global.gApp.gGameData.BuffDataN.Get(buffId);
                if (buffItem != null)
                {
                    // TryAddBuff runs before the Live check, so a subclass sees the request even
                    // when the dead owner then gets nothing.
                    TryAddBuff(buffItem);
                    // Keep time and the first value come through DYDataReplaceUtils rather than
                    // straight from the config.
                    return m_LockObj.Live ? ZMWave_AddBuff(buffItem, DYDataReplaceUtils.GetBattleBuffTime(buffItem), DYDataReplaceUtils.GetBattleBuffParam(buffItem)[0]) : null;
                }
                else
                {
                    Debug.LogError("BuffID DYBuffItem is not Exit" + buffId);
                    return null;
                }
            }
            else
            {
                Debug.LogError("BuffID is not Exit" + buffId);
                return null;
            }
        }
        protected virtual void TryAddBuff(DYBuffItem dYBuffItem)
        {
            
        }
        
        //buff
        //公有屬性
        public Dictionary<int,DYBuffVal> m_BuffVal { get; protected set; }

        //相同類型的buff會生成一個LHBuffsMap 相同類型的buff加到對應的列表中
        public DYSafeMap<int, DYSafeList<DYBaseBuff>> BuffMap { get; protected set; }

        //buff item里的externbuff都會加到m_ExternBuff中 在DYBuffMgr的update中添加
        //加到這裡是為了 需要在buff的state的awake之後添加這個externbuff 不然會報錯.
        List<int> m_ExternBuff = new List<int>(); 
        //是否有該類型buff
        public bool HasBuffByType(int buffType)
        {
            // A type counts as present when its summed value differs from zero by more than
            // 0.00001. Buffs with zero values, or values that cancel out, read as absent.
            return Mathf.Abs(GetBuffVal(buffType))>0.00001f;
        }
        
        protected abstract bool InitBuff(DYBaseBuff lHBaseBuff, float keepTime,float val1);


        #region 添加buffItem

        /// <summary>
        /// 添加buff
        /// </summary>
        /// <param name="buffItem"></param>
        /// <returns></returns>
        private DYBaseBuff ZMWave_AddBuff(DYBuffItem buffItem, float keepTime,float val1)
        {
            // PreAddBuff counts the existing buffs of this exact config, and restarts them when
            // addType is 1, so that CheckBuffIsAdd can compare that count with the config's limit.
            PreAddBuff(buffItem);
            if (!CheckBuffIsAdd(buffItem))
                return null;      
            DYBaseBuff lHBaseBuff = DYBuffFactory.ZMWave_GetBuff(buffItem, mSrc);
            lHBaseBuff.BuffItem = buffItem;
            // The subclass must accept the buff class. A rejected buff is logged and never enters
            // BuffMap.
            bool add = InitBuff(lHBaseBuff, keepTime, val1);
            if (add)
            {
                // The buff is stored first so the rebuilt sum includes it, and the subclass hook
                // runs last.
                GetBuffs(buffItem.type).ZMWave_Add(lHBaseBuff);
                ReCalcBuffVal(lHBaseBuff, buffItem);
                AddBuffEnd(lHBaseBuff);
                return lHBaseBuff;
            }
            else
            {
                Debug.LogError("InitError" + buffItem.id);
            }

            return null;
        }
        #endregion

        protected virtual void AddBuffEnd(DYBaseBuff dYBaseBuff)
        {
            
        }
        protected virtual void RemoveBuffEnd(DYBaseBuff dYBaseBuff)
        {
            
        }
        
        public void RemoveBuff(DYBaseBuff LHBaseBuff, DYBuffItem buffItem)
        {
            // Nothing else happens unless BuffDestroy reports success: the buff is not taken out
            // of the list, the total is not recomputed and no extern buffs are queued.
            if (LHBaseBuff.BuffDestroy())
            {
                GetBuffs(buffItem.type).ZMWave_Remove(LHBaseBuff);
                //重算該類型buff總量
                ReCalcBuffVal(LHBaseBuff, buffItem);
                RemoveBuffEnd(LHBaseBuff);
                // Extern ids are queued only while the owner is alive, and ids of zero or below
                // are skipped.
                if (m_LockObj != null && m_LockObj.Live && buffItem.externBuffId.Length != 0)
                {

                    foreach (var item in buffItem.externBuffId)
                    {
                        if(item>0)
                         m_ExternBuff.Add(item);
                    }
                }
            }

        }

        //重算該類型buff總量
        public void ReCalcBuffVal(DYBaseBuff DYBaseBuff, DYBuffItem buffItem)
        {
            // The total is rebuilt from scratch over every buff the type list's Foreach visits.
            // For example, visited buffs with values 0.3 and 0.2 give 0.5. The buff that caused
            // the change then gets CalcBuffValEnd.
            DYSafeList<DYBaseBuff> buffs = GetBuffs(buffItem.type);

            DYBuffVal lHBuffVal = GetBuffValClass(buffItem.type);
            //重算加成值
            lHBuffVal.BuffVal = 0;
            buffs.Foreach((buff) => { lHBuffVal.BuffVal += buff.GetBuffVal();});

            DYBaseBuff.CalcBuffValEnd();
        }

        #region BuffVal  (BuffItem.type, DYBuffVal)

        /// <summary>
        /// 獲取該類型Buff列表
        /// </summary>
        /// <param name="buffType"></param>
        /// <returns></returns>
        protected DYSafeList<DYBaseBuff> GetBuffs(int buffType)
        {
            // An empty list is created and registered on first use, so this never returns null but
            // does add BuffMap entries for types that are only read.
            DYSafeList<DYBaseBuff> lHBuffs = null;
            if (!BuffMap.TryGetValue(buffType, out lHBuffs))
            {
                lHBuffs = new DYSafeList<DYBaseBuff>();
                BuffMap.Add(buffType, lHBuffs);
            }
            return lHBuffs;
        }

        /// <summary>
        /// Unlike GetBuffs, this creates no entry; a type never seen counts as 0.
        /// </summary>
        public int GetBuffCount(int buffType)
        {
            DYSafeList<DYBaseBuff> lHBuffs = null;
            if (!BuffMap.TryGetValue(buffType, out lHBuffs))
            {
                return 0;
            }
            return lHBuffs.ZMWave_Count;
        }

        /// <summary>
        /// 獲取該類型Buff附加值的類
        /// </summary>
        /// <param name="buffType"></param>
        /// <returns></returns>
        DYBuffVal GetBuffValClass(int buffType)
        {
            DYBuffVal buffVal;
            // The value holder is created on first read, so querying any type adds an entry to
            // m_BuffVal.
            if (!m_BuffVal.TryGetValue(buffType, out buffVal))
            {
                buffVal = new DYBuffVal();
                m_BuffVal.Add(buffType, buffVal);
            }
            return buffVal;
        }

        //獲取該類型Buff附加值
        public float GetBuffVal(int buffType)
        {
            return GetBuffValClass(buffType).BuffVal;
        }

        //獲取該類型一個Buff
        public DYBaseBuff GetBuff(int buffType)
        {
            // Returns the first buff of the type that is not destroyed, or null, passing over
            // destroyed entries still in the list.
            var buffs = GetBuffs(buffType).GetAll();
            foreach (var item in buffs)
            {
                if (!item.IsDestroyed)
                    return item;
            }
            return null;
        }

        public DYBaseBuff GetBuffById(int buffId)
        {
            // Lookup by id goes through the config table, and matching in GetBuffByItem compares
            // config references, not id values.
            var buffItem = Global.gApp.gGameData.BuffDataN.Get(buffId);
            return GetBuffByItem(buffItem);
        }
        public DYBaseBuff GetBuffByItem(DYBuffItem dstItem)
        {
            // Returns the first undestroyed buff created from this very config instance, or null.
            var buffs = GetBuffs(dstItem.type).GetAll();
            foreach (var item in buffs)
            {
                if (item.BuffItem == dstItem && !item.IsDestroyed)
                    return item;
            }
            return null;
        }
        
        public List<DYBaseBuff> GetBuffsById(int buffId)
        {
            var buffItem = Global.gApp.gGameData.BuffDataN.Get(buffId);
            return GetBuffsByItem(buffItem);
        }
        public List<DYBaseBuff> GetBuffsByItem(DYBuffItem dstItem)
        {
            var result = new List<DYBaseBuff>();
            // Collects every undestroyed buff built from this config instance; the list is empty
            // when there are none.
            var buffs = GetBuffs(dstItem.type).GetAll();
            foreach (var item in buffs)
            {
                if (item.BuffItem == dstItem && !item.IsDestroyed)
                    result.Add(item);
            }
            return result;
        }
            
        //獲取該類型Buff附加值 Int
        public int GetBuffValInt(int buffType)
        {
            // The summed float is converted with EZMath.IDFloatToInt.
            return EZMath.IDFloatToInt(GetBuffValClass(buffType).BuffVal);
        }
        #endregion

        //清除所有buff
        public virtual void BuffMgrDestroy()
        {
            // Each buff's BuffDestroy is called directly instead of going through RemoveBuff, so
            // no totals are rebuilt and no extern buffs are queued. The map is then cleared and
            // every bound effect is recycled.
            BuffMap.Foreach(ForeachBuff);
            BuffMap.ZMWave_Clear();
            foreach (var item in _effectCache.Values)
            {
                item.StopAndRecycleEffect();
            }
            _effectCache.Clear();
            _effectRef.Clear();
        }

        void ForeachBuff(DYSafeList<DYBaseBuff> dYSafeMap)
        {
            dYSafeMap.Foreach((buff) => { buff.BuffDestroy(); });
        }

        #region CalcBuffVal
        
        /// <summary>
        /// A cached delegate to CalcBuff, so PreAddBuff does not allocate a new one on each add.
        /// </summary>
        System.Action<DYBaseBuff> m_CalcBuffAction;

        /// <summary>
        /// The config being counted and its running count. They are only filled during PreAddBuff,
        /// and CheckBuffIsAdd reads the count right after.
        /// </summary>
        DYBuffItem m_CalcBuffCountItem;
        int m_CurBuffCount;

        void PreAddBuff(DYBuffItem buffItem)
        {
            if (m_CalcBuffAction == null)
                m_CalcBuffAction = CalcBuff;
            m_CalcBuffCountItem = buffItem;
            m_CurBuffCount = 0;
            GetBuffs(buffItem.type).Foreach(m_CalcBuffAction);
            m_CalcBuffCountItem = null;
        }

        /// <summary>
        /// Must follow PreAddBuff for the same config. For example, with limit 3 and three existing
        /// buffs of that config, the fourth is refused; limit 0 refuses every add.
        /// </summary>
        public virtual bool CheckBuffIsAdd(DYBuffItem buffItem)
        {
            if (!m_LockObj.Live)
                return false;
            if (m_CurBuffCount >= buffItem.limit)
            {
                return false;
            }
            return true;
        }

        void CalcBuff(DYBaseBuff dYBaseBuff)
        {
            if (dYBaseBuff.BuffItem == m_CalcBuffCountItem)
            {
                m_CurBuffCount++;
                // With addType 1, each existing stack's time is reset to 0, even if the new buff
                // is then refused by the limit.
                if (dYBaseBuff.BuffItem.addType == 1)
                {
                    dYBaseBuff.ResetBuffTime(0);
                }
            }
        }
        #endregion

        public DYLockObj GetPlayerTsf()
        {
            return m_LockObj;
        }

        private Transform GetEffectRoot()
        {
            // Effects hang on the buff node DYBattleUtils finds under the owner, falling back to
            // the owner's own transform.
            var transform = m_LockObj.transform;
            var tmpTransform = DYBattleUtils.GetBuffNode(transform);
            return tmpTransform != null ? tmpTransform : transform;
        }
        public void PlayEffectWithBind(int buffId, int effectId)
        {
            // Only the first call for a buff id fetches and attaches a node. Later calls just add
            // one to the count, and their effectId is ignored.
            if (_effectRef.TryGetValue(buffId,out var val)) //说明已经挂载了该特效
            {
                _effectRef[buffId]++;
                return;
            }
            var effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(effectId);
            var tmp = GetEffectRoot();
            effectNode.Tsf.SetParent(tmp, false);
            effectNode.Tsf.localPosition = Vector3.zero;
            if (!_effectCache.ContainsKey(buffId))
            {
                _effectCache.Add(buffId,effectNode);
            }
            _effectRef.Add(buffId,1);
        }
        
        public void StopEffectWithBind(int buffId, int effectId)
        {
            // Each call removes one reference. For example, after two plays, the first stop leaves
            // a count of 1 and the second recycles the node. effectId is not used.
            if (_effectRef.TryGetValue(buffId,out var val))
            {
                if (val > 1)
                {
                    _effectRef[buffId]--;
                }else if (val <= 1)
                {
                    _effectRef.Remove(buffId);
                }
            }

            // This also runs when the id had no count, recycling any node still cached for it.
            if (!_effectRef.ContainsKey(buffId))
            {
                if (_effectCache.TryGetValue(buffId, out var effectValue))
                {
                    effectValue.StopAndRecycleEffect();
                    _effectCache.Remove(buffId);
                }
            }
        }
    }
}
