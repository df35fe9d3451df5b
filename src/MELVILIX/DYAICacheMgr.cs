/*
 * Pools monster instances per DYMonsterItem.tag. GetEnemy takes from the pool and makes a new
 * instance only when the pool for that tag is empty. ZMWave_Recycle parks a monster off-screen,
 * returns it to its pool and takes it off the wait list that ZMWave_WaitRecycle fills. DUpdate
 * ticks that wait list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYAICacheMgr : IDYUpdate
    {
        private Dictionary<int, List<DYAIMonster>> m_MonsterCache = new Dictionary<int, List<DYAIMonster>>();
        private DYSafeListD<DYAIMonster> m_WaitRecycleMonsters = new DYSafeListD<DYAIMonster>();

        /// <summary>
        /// Prewarm: creates count monsters and recycles each one at once, so they sit parked in the
        /// pool.
        /// </summary>
        public void CacheMonster(DYMonsterItem monsterItem, int count)
        {
            for (var i = 0; i < count; i++)
            {
                var monster = ZMWave_CreateMonster(monsterItem);
                ZMWave_Recycle(monsterItem, monster);
            }
        }

        public DYAIMonster GetEnemy(DYMonsterItem monsterItem)
        {
            if (m_MonsterCache.TryGetValue(monsterItem.tag, out var itemList))
            {
                // The pool works last-in first-out; an empty or missing list falls through to a
                // new instantiate.
                if (itemList.Count > 0)
                {
                    var lastIndex = itemList.Count - 1;
                    var monster = itemList[lastIndex];
                    itemList.RemoveAt(lastIndex);
                    return monster;
                }
            }

            return ZMWave_CreateMonster(monsterItem);
        }

        private DYAIMonster ZMWave_CreateMonster(DYMonsterItem monsterItem)
        {
            return Global.gApp.gResMgr.InstantiateObj(monsterItem.path, Global.gApp.gRoleNode.transform)
                .GetComponent<DYAIMonster>();
        }

        public void ZMWave_WaitRecycle(DYAIMonster monster)
        {
            m_WaitRecycleMonsters.ZMWave_Add(monster);
        }

        public void ZMWave_Recycle(DYMonsterItem monsterItem, DYAIMonster monster)
        {
            if (!m_MonsterCache.TryGetValue(monsterItem.tag, out var itemList))
            {
                itemList = new List<DYAIMonster>();
                m_MonsterCache[monsterItem.tag] = itemList;
            }

            // Parked monsters go under the role node at (1000, 1000), out of the play area, until
            // they are handed out again.
            monster.transform.SetParent(Global.gApp.gRoleNode.transform, false);
            monster.transform.position = new Vector3(1000, 1000);
            itemList.Add(monster);
            // Removing from the wait list after pooling makes a monster that was waiting leave it
            // once it is back in the pool.
            m_WaitRecycleMonsters.ZMWave_Remove(monster);
        }

        /// <summary>
        /// Destroys every pooled monster, then empties the pool and the wait list; monsters handed
        /// out and not recycled are not touched.
        /// </summary>
        public void ZMWave_Destroy()
        {
            foreach (var item in m_MonsterCache)
            {
                foreach (var monster in item.Value)
                {
                    monster.DDestroy();
                }
            }

            m_MonsterCache.Clear();
            m_WaitRecycleMonsters.DDestroy();
        }

        public void DUpdate(float dt)
        {
            m_WaitRecycleMonsters.DUpdate(dt);
        }
    }
}
