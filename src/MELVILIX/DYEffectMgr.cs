/*
 * Pools and plays effect objects by configuration id. Nodes are taken from a per-id free list or
 * instantiated from the effect table. Nodes started through GetEffectNode are tracked per id while
 * playing, so that time-scale changes reach them. Callers hand nodes back through
 * RecycleEffectNode so they can be reused. Delayed requests are written into a fixed set of
 * DYEffectInfo records kept as a doubly linked list: AddDelayEffectNode relinks a record as the
 * tail, and DUpdate plays up to five tail records per frame, moving each one back to the head.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYEffectMgr : IDYUpdate
    {
        /// <summary>
        /// Size of the delayed-request list. The constructor builds this many records after the
        /// head, so 129 exist in total.
        /// </summary>
        private static int MaxCount = 128;

        private DYEffectInfo m_HeadNode = null;
        private DYEffectInfo m_TailNode = null;

        /// <summary>
        /// Free nodes per effect id, used as a stack: recycled nodes are appended and
        /// GetCacheEffectNode takes the last one.
        /// </summary>
        private Dictionary<int, List<DYEffectNode>> m_EffectCache = new Dictionary<int, List<DYEffectNode>>();// 特效节点缓存
        private DYSafeMap<int, DYSafeList<DYEffectNode>> m_UsedEffectCache = new DYSafeMap<int, DYSafeList<DYEffectNode>>();// 当前播放中的特效节点
        /// <summary>
        /// Applied to each node started through GetEffectNode, and pushed to nodes already playing
        /// by SetEffectTimeScale.
        /// </summary>
        private float m_TimeScale = 1f;// 特效时间倍率

        public DYEffectMgr()
        {
            // 链表形式的缓存
            m_HeadNode = new DYEffectInfo();
            DYEffectInfo tmpNode = m_HeadNode;
            for (int i = 0; i < MaxCount; i++)
            {
                DYEffectInfo node = new DYEffectInfo();
                tmpNode.NextNode = node;
                node.PreNode = tmpNode;
                tmpNode = tmpNode.NextNode;
                tmpNode.NextNode = null;
            }
            // Head and tail now bracket the whole chain. The record count never changes after
            // this; records are only relinked.
            m_TailNode = tmpNode;
        }

        public DYEffectNode GetEffectNode(int effect, Vector3 postion)
        {
            // Ids of zero or below mean no effect and return null without touching the pool.
            if (effect > 0)
            {
                DYEffectNode node = GetEffectNode(effect);
                node.transform.position = postion;
                return node;
            }
            return null;
        }

        public DYEffectNode GetEffectNode(int effectId)
        {
            if (effectId <= 0)
            {
                return null;
            }

            // The node is registered as playing before Play, so SetEffectTimeScale can reach it.
            DYEffectNode effectNode = GetCacheEffectNode(effectId);
            SignEffectNodeUsed(effectId, effectNode);
            effectNode.ZMWave_SetTimeScale(m_TimeScale);
            effectNode.ZMWave_Play();
            return effectNode;
        }

        private DYEffectNode GetCacheEffectNode(int effectId)
        {
            List<DYEffectNode> nodeCache;
            DYEffectNode effectNode;
            // A missing id and an empty list both fall back to instantiating a new object, so the
            // pool grows to the peak number in use at once.
            if (m_EffectCache.TryGetValue(effectId, out nodeCache) && nodeCache.Count > 0)
            {
                int index = nodeCache.Count - 1;
                effectNode = nodeCache[index];
                nodeCache.RemoveAt(index);
            }
            else
            {
                effectNode = CreateEffectNode(effectId);
            }
            return effectNode;
        }

        public int GetUsedEffectNodeCount(int effectId)
        {
            DYSafeList<DYEffectNode> effectCache;
            if (m_UsedEffectCache.TryGetValue(effectId, out effectCache))
            {
                // Reflects nodes registered by SignEffectNodeUsed that recycling has not yet
                // removed.
                return (int)effectCache.ZMWave_Count;
            }
            return 0;
        }

        private void SignEffectNodeUsed(int effectId, DYEffectNode effectNode)
        {
            DYSafeList<DYEffectNode> effectCache;
            if (!m_UsedEffectCache.TryGetValue(effectId, out effectCache))
            {
                effectCache = new DYSafeList<DYEffectNode>();
                m_UsedEffectCache.Add(effectId, effectCache);
            }
            effectCache.ZMWave_Add(effectNode);
        }

        private void SignEffectNodeUnused(int effectId, DYEffectNode effectNode)
        {
            DYSafeList<DYEffectNode> effectCache;
            if (m_UsedEffectCache.TryGetValue(effectId, out effectCache))
            {
                effectCache.ZMWave_Remove(effectNode);
            }
        }

        public DYEffectNode GetFreeEffectNode(double effectId)
        {
            return GetFreeEffectNode(effectId.IDDoubleToInt());
        }

        public DYEffectNode GetFreeEffectNode(float effectId)
        {
            return GetFreeEffectNode(effectId.IDFloatToInt());
        }
        /// <summary>
        /// Unlike GetEffectNode, the node is not registered as playing and is set to scale 1, so
        /// SetEffectTimeScale does not reach it.
        /// </summary>
        public DYEffectNode GetFreeEffectNode(int effectId)
        {
            if (effectId <= 0)
            {
                return null;
            }
            DYEffectNode effectNode = GetCacheEffectNode(effectId);
            effectNode.ZMWave_Play();
            effectNode.ZMWave_SetTimeScale(1);
            return effectNode;
        }

        private DYEffectNode CreateEffectNode(int effectId)
        {
            // Looks up the prefab path in the effect table and instantiates it under the bullet
            // node. The component is added if the prefab lacks it.
            DYEffectCfgItem effectCfg = Global.gApp.gGameData.EffectDataN.Get(effectId);
            GameObject effectNodeObj = Global.gApp.gResMgr.InstantiateObj(effectCfg.path, Global.gApp.gBulletNode.transform);
            DYEffectNode effectNode = effectNodeObj.GetComponent<DYEffectNode>();
            if (effectNode == null)
            {
                effectNode = effectNodeObj.AddComponent<DYEffectNode>();
            }
            // The id is stored on the node so the one-argument RecycleEffectNode can find the
            // right pool.
            effectNode.Init(effectCfg, this);
            effectNode.ZMWave_SetEffectId(effectId);
            return effectNode;
        }

        public void RecycleEffectNode(DYEffectNode effectNode)
        {
            RecycleEffectNode(effectNode.ZMWave_GetEffectId(), effectNode);
        }

        public void RecycleEffectNode(int effectId, DYEffectNode effectNode)
        {
            List<DYEffectNode> nodeCache;
            if (!m_EffectCache.TryGetValue(effectId, out nodeCache))
            {
                nodeCache = new List<DYEffectNode>();
                m_EffectCache[effectId] = nodeCache;
            }
            // Unregisters the node from the playing set, which does nothing if the id was never
            // used, before parking it.
            SignEffectNodeUnused(effectId, effectNode);
            effectNode.transform.SetParent(Global.gApp.gBulletNode.transform,false);
            // Moves the parked node to the fixed point (1000, 1000, 0) rather than destroying it.
            effectNode.transform.position = new Vector3(1000, 1000, 0);
            nodeCache.Add(effectNode);
        }

        // 设置特效时间倍率
        public void SetEffectTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            // Only nodes registered as playing are updated. Pooled nodes pick up the stored scale
            // when they are next taken through GetEffectNode.
            m_UsedEffectCache.Foreach((DYSafeList<DYEffectNode> safeList) =>
            {
                safeList.Foreach((DYEffectNode effectNode) =>
                {
                    effectNode.ZMWave_SetTimeScale(m_TimeScale);
                });
            });
        }

        public void DestroyEffects()
        {

        }

        // 特效清理
        public void ClearAllEffect()
        {
            // Empties only the two bookkeeping maps. The delayed-request list is left as it is.
            m_EffectCache.Clear();
            m_UsedEffectCache.ZMWave_Clear();
        }

        public void DUpdate(float dt)
        {
            m_UsedEffectCache.DUpdate(dt);

            // 使用多少个节点，每帧就触发多少个节点，不过有最大的限制
            int maxCount = 5;
            // The loop always makes five passes, and each pass checks only the current tail. At
            // most five queued requests play per frame, newest first, because AddEffectInfo
            // appends at the tail. Example: with 7 queued, 5 play this frame and 2 play next
            // frame.
            while (maxCount > 0)
            {
                maxCount--;
                if (m_TailNode.EffectId > 0)
                {
                    GetEffectNode(m_TailNode.EffectId, m_TailNode.Position);
                    // 使用后，弹回头部结点
                    m_TailNode.EffectId = -1;
                    ChangeTailToHeadNode(m_TailNode);
                }
            }
        }


        public void AddDelayEffectNode(int effectId, Vector3 postion)
        {
            if (effectId > 0)
            {
                // The head record is detached and relinked as the new tail, where DUpdate looks
                // for work.
                DYEffectInfo nextNode = AddEffectInfo();
                nextNode.EffectId = effectId;
                nextNode.Position = postion;
            }

        }

        // 增加一个节点
        private DYEffectInfo AddEffectInfo()
        {
            DYEffectInfo curInfo = m_HeadNode;
            // 链表形式的缓存
            m_HeadNode = m_HeadNode.NextNode;
            //HeadNode 是起始节点，设置它的 pre 位 null
            m_HeadNode.PreNode = null;

            ChangeTailNode(curInfo);

            // 返回这个节点
            return curInfo;
        }

        // 设置这个节点为尾结点 
        private void ChangeTailNode(DYEffectInfo newNode)
        {
            // 设置 pre 结点----旧的尾节点
            newNode.PreNode = m_TailNode;
            // 设置后一个节点
            m_TailNode.NextNode = newNode;
            m_TailNode = newNode;
            // 最后一个节点，设置 next 为 null
            m_TailNode.NextNode = null;
        }

        // 设置这个节点为头节点
        private void ChangeTailToHeadNode(DYEffectInfo tailNode)
        {
            DYEffectInfo newNode = tailNode;

            // The tail's predecessor becomes the new tail, and the removed record is then linked
            // in front of the old head.
            m_TailNode = tailNode.PreNode;
            m_TailNode.NextNode = null;

            m_HeadNode.PreNode = tailNode;
            tailNode.NextNode = m_HeadNode;

            m_HeadNode = newNode;
            m_HeadNode.PreNode = null;
        }


    }
}
