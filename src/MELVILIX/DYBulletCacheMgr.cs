/*
 * Pools bullets per bullet id and tracks the ones in flight so they are updated and time-scaled
 * together. GetBullet reuses a pooled instance or builds one from config and prepares it with
 * PreInit. ZMWave_Recycle parks a returned bullet off-screen and pushes it back. CacheBullet
 * pre-fills a pool by creating bullets and recycling them straight away.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYBulletCacheMgr : IDYUpdate
    {
        private ResMgr m_ResMgr;
        private Dictionary<int, List<DYTrackBullet>> m_BulletNodeCache = new Dictionary<int, List<DYTrackBullet>>();
        DYSafeList<DYTrackBullet> m_UseBullets = new DYSafeList<DYTrackBullet>();
        private float m_TimeScale = 1;

        public DYBulletCacheMgr()
        {
            m_ResMgr = Global.gApp.gResMgr;
        }

        /// <summary>
        /// Pools are used last-in first-out. Every bullet handed out has fresh counters, its id and
        /// the current time scale, and is in the active update list.
        /// </summary>
        public DYTrackBullet GetBullet(int bulletId)
        {
            List<DYTrackBullet> nodes;
            DYTrackBullet node;
            if (m_BulletNodeCache.TryGetValue(bulletId, out nodes) && nodes.Count > 0)
            {
                int index = nodes.Count - 1;
                node = nodes[index];
                nodes.RemoveAt(index);
            }
            else
            {
                node = ZMWave_CreateBullet(bulletId);
            }
            node.PreInit();
            node.SetBulletId(bulletId);
            node.ZMWave_SetTimeScale(m_TimeScale);
            this.m_UseBullets.ZMWave_Add(node);
            return node;
        }

        public void ZMWave_SetTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            m_UseBullets.Foreach((bullet) =>
            {
                bullet.ZMWave_SetTimeScale(m_TimeScale);
            });
        }

        /// <summary>
        /// The DYTrackBullet component can be on the prefab root or on a child.
        /// </summary>
        private DYTrackBullet ZMWave_CreateBullet(int bulletId)
        {
            var bulletCfgItem = Global.gApp.gGameData.BulletDataN.Get(bulletId);
            GameObject bulletObj = Global.gApp.gResMgr.InstantiateObj(bulletCfgItem.path, Global.gApp.gBulletNode.transform);
            var trackBullet = bulletObj.GetComponent<DYTrackBullet>();
            if (trackBullet == null)
            {
                trackBullet = bulletObj.GetComponentInChildren<DYTrackBullet>();
            }
            trackBullet.InitBulletBaseInfo(bulletCfgItem);
            return trackBullet;
        }

        /// <summary>
        /// Pre-fills the pool for bulletId. It skips only when an existing pool already holds more
        /// than maxCount, so a pool of exactly 10 with the default still gains count more. A
        /// maxCount of 0 or less turns the check off.
        /// </summary>
        public void CacheBullet(int bulletId, int count, int maxCount = 10)
        {
            List<DYTrackBullet> nodes;
            if (maxCount > 0 && this.m_BulletNodeCache.TryGetValue(bulletId, out nodes))
            {
                if (nodes.Count > maxCount)
                {
                    return;
                }
            }

            for (int i = 0; i < count; i++)
            {
                var bullet = ZMWave_CreateBullet(bulletId);
                bullet.CacheNode();
                this.ZMWave_Recycle(bulletId, bullet);
            }
        }

        /// <summary>
        /// Recycled bullets are moved to (1000, 1000) under the shared bullet node and leave the
        /// active list, so DUpdate stops ticking them.
        /// </summary>
        public void ZMWave_Recycle(int bulletId, DYBaseBullet bulletNode)
        {
            var trackBullet = bulletNode as DYTrackBullet;
            List<DYTrackBullet> nodes;
            if (!m_BulletNodeCache.TryGetValue(bulletId, out nodes))
            {
                nodes = new List<DYTrackBullet>();
                m_BulletNodeCache[bulletId] = nodes;
            }

            bulletNode.transform.SetParent(Global.gApp.gBulletNode.transform, true);
            bulletNode.transform.position = new Vector3(1000, 1000, 0);
            nodes.Add(trackBullet);
            m_UseBullets.ZMWave_Remove(trackBullet);
        }

        public void DUpdate(float dt)
        {
            m_UseBullets.DUpdate(dt);
        }
        


        public void DestroyBullets()
        {
        }
    }
}
