/*
 * Spawns, tracks and recycles battle pickups. Each prop comes from a pool keyed by prefab name,
 * gets a new guid, and is kept in a list keyed by the type in its config's param[0]. Drops go
 * through AddRandomPosProp, which moves non-exp props to a free point on a ring around the drop,
 * then AddProp, which rolls the config rate before spawning. Adding or removing a prop broadcasts
 * arrow and exp messages, and RemoveProp returns it to its pool. Collected item counts are kept
 * separately until DestroyProps.
 */
using Spine;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYBattlePropMgr : IDYUpdate
    {
        public static int NormalExpId = 1;
        private Dictionary<string, DYClassPool<DYBattleBaseProp>> m_PropPool;
        private DYSafeMapD<int, DYSafeListD<DYBattleBaseProp>> m_Props = new DYSafeMapD<int, DYSafeListD<DYBattleBaseProp>>();
        private Dictionary<int, double> m_GainItemProp = new Dictionary<int, double>();
        public Dictionary<int, double> GainItemPropData => m_GainItemProp;
        public Vector3 BoxPosition = Vector3.zero;
        private double m_ItemBoxTotal = 0;
        /// <summary>
        /// GetGuid pre-increments, so the first prop gets 101; DestroyProps does not reset this
        /// counter.
        /// </summary>
        private int m_GuidRef = 100;


        public DYBattlePropMgr()
        {
            m_PropPool = new Dictionary<string, DYClassPool<DYBattleBaseProp>>();
        }

        public List<DYBattleBaseProp> GetImportProp()
        {
            List<DYBattleBaseProp> props = new List<DYBattleBaseProp>();
            // Collects props of every type except Exp.
            foreach (KeyValuePair<int, DYSafeListD<DYBattleBaseProp>> item in m_Props.GetAll())
            {
                if (item.Key == DYPropType.Exp) continue;
                List<DYBattleBaseProp> ps = item.Value.GetAll();
                props.AddRange(ps);
            }
            return props;
        }
        public DYBattleBaseProp AddExpProp(Vector3 pos, int propId)
        {
            return AddRandomPosProp(pos, propId);
        }

        public DYBattleBaseProp AddRandomPosProp(Vector3 pos, int propId)
        {
            DYBattlePropItem propItem = Global.gApp.gGameData.BattlePropN.Get(propId);
            if (propItem == null)
                return null;
            int ptype = EZMath.IDFloatToInt(propItem.param[0]);
            if (ptype == DYPropType.ExpLVBossBook)
            {
                // A BossBook drop needs at least one valid entry out of the three requested;
                // otherwise nothing spawns.
                List<DYCiTiaoItemData> result = Global.gApp.CurBattleScene.CiTiaoMgr.GetRandomValidCiTiao(DYCiTiaoType.BossBook, 3);
                Debug.Log("result " + result.Count.ToString());
                if (result.Count <= 0)
                {
                    return null;
                }
            }
            // Exp drops keep the exact position; other types take a random free point 2 units
            // away, or the original point when all eight are blocked.
            if (ptype != DYPropType.Exp)
            {
                List<Vector3> positions = GetAvailablePosition(2, pos);
                if (positions.Count > 0)
                {
                    pos = positions[UnityEngine.Random.Range(0, positions.Count)];
                }
            }
            // AddProp still rolls the drop rate, so this can return null.
            return AddProp(pos, propId);
        }

        public void AddPassItemProp(Vector3 pos, DYMonsterItem monsterItem)
        {
            DYPassItem passItem = Global.gApp.CurBattleScene.PassData;
            int[] monsterDropIds = null;
            DYAIType monsterType = (DYAIType)(monsterItem.aiType);
            // Stays 1 for normal and elite monsters; only bosses read the repeat count from
            // config.
            int bossDropTimes = 1;
            List<int> merDrops = null;
            // Any other AI type leaves both id sources null, so the loop below spawns nothing.
            if (monsterType == DYAIType.Normal)
            {
                monsterDropIds = passItem.monsterDrop;
            }
            else if (monsterType == DYAIType.Elite)
            {
                monsterDropIds = passItem.bossDrop;
                merDrops = Global.gApp.gSystemMgr.gCampsiteMgr.GetPassDrop();
            }
            else if (monsterType == DYAIType.Boss)
            {
                monsterDropIds = passItem.bossDrop;
                DYGeneralConfigItem DropTimesConfig = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.BOSSDROPTIMES);
                bossDropTimes = Global.gApp.IntParse(DropTimesConfig.content);
                merDrops = Global.gApp.gSystemMgr.gCampsiteMgr.GetPassDrop();
            }
            // E.g. a boss with repeat count 2 and three bossDrop ids makes six drop attempts, plus
            // the campsite drops twice.
            for (int k = 0; k < bossDropTimes; k++)
            {
                AddPassItemDropImp(monsterDropIds, pos);
                if (merDrops != null && merDrops.Count > 0)
                {
                    AddPassItemDropImp(merDrops.ToArray(), pos);
                }
            }
        }

        public void AddPassItemDropImp(int[] propIds, Vector3 pos)
        {
            // Null or empty arrays spawn nothing.
            if (!(propIds == null || propIds.Length == 0))
            {
                for (int i = 0; i < propIds.Length; i++)
                {
                    AddRandomPosProp(pos, propIds[i]);
                }
            }
        }

        public DYBattleBaseProp AddProp(Vector3 pos, int propId)
        {
            // Ids of zero or below, ids missing from config and failed rolls all return null.
            if (propId > 0)
            {
                if (!PropIsRandom(propId))
                {
                    return null;
                }
                DYBattlePropItem battleItem = Global.gApp.gGameData.BattlePropN.Get(propId);
                if (battleItem != null)
                {
                    DYBattleBaseProp prop = InstanceProp(battleItem, pos);
                    AddProp(prop, battleItem);
                    return prop;
                }
            }
            return null;
        }

        public void RemoveProp(DYBattleBaseProp prop)
        {
            int proptype = EZMath.IDFloatToInt(prop.BattlePropItem.param[0]);
            // The list is chosen by param[0] exactly as on add, so the prop is removed from the
            // list that holds it.
            GetPropList(proptype).ZMWave_Remove(prop);
            if (prop.IsShowPropArrow())
            {
                Global.gApp.gMsgDispatcher.Broadcast<int, int, int>(MsgIds.UpdatePropArrowState, 0, prop.GetGuid(), prop.DropType);
            }
            // Pooled last, after the arrow message has read its guid and drop type.
            PushPropObj(prop);
        }

        private bool PropIsRandom(int propId)
        {
            DYBattlePropItem battleItem = Global.gApp.gGameData.BattlePropN.Get(propId);
            // Integer Random.Range excludes the upper bound, so the roll is 1..9999: rate 2500
            // passes about 25% of the time, and any rate of 9999 or more always passes.
            return battleItem != null && UnityEngine.Random.Range(1, 10000) <= battleItem.rate;
        }

        private DYSafeListD<DYBattleBaseProp> GetPropList(int proptype)
        {
            // Lists are created on first use, including from lookups that only read.
            if (!m_Props.TryGetValue(proptype, out DYSafeListD<DYBattleBaseProp> list))
            {
                list = new DYSafeListD<DYBattleBaseProp>();
                m_Props.Add(proptype, list);
            }
            return list;
        }

        private void AddProp(DYBattleBaseProp prop, DYBattlePropItem propItem)
        {
            int proptype = EZMath.IDFloatToInt(propItem.param[0]);
            // InitProp runs before the prop joins its list, so it is set up before list updates
            // reach it.
            prop.InitProp(this, propItem);
            GetPropList(proptype).ZMWave_Add(prop);
            if (prop.IsShowPropArrow())
            {
                Global.gApp.gMsgDispatcher.Broadcast<int, int, int>(MsgIds.UpdatePropArrowState, 1, prop.GetGuid(), prop.DropType);
            }
            if (proptype == DYPropType.Exp)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.DropExp, prop);
            }
        }

        private DYBattleBaseProp InstanceProp(DYBattlePropItem battleItem, Vector3 pos)
        {
            // Parented under the shared bullet node; the world position is set after parenting so
            // the prop lands exactly at the drop point.
            DYBattleBaseProp prop = PopPropObj(battleItem.prefab, Global.gApp.gBulletNode.transform);
            prop.transform.position = pos;
            return prop;
        }

        public void DUpdate(float dt)
        {
            m_Props.DUpdate(dt);
        }

        public void DestroyProps()
        {
            // Destroys tracked props, then every pooled object, and empties the collected item
            // totals.
            m_Props.DDestroy();
            foreach (KeyValuePair<string, DYClassPool<DYBattleBaseProp>> item in m_PropPool)
            {
                item.Value.Destroy((prop) => { Global.gApp.gResMgr.DestroyObj(prop.gameObject); });
            }
            m_PropPool.Clear();
            m_GainItemProp.Clear();
            m_ItemBoxTotal = 0;
        }

        public void GainItemProp(int itemId, double count)
        {
            // Per-id counts add up for the whole battle until DestroyProps.
            if (!m_GainItemProp.ContainsKey(itemId))
            {
                m_GainItemProp[itemId] = 0;
            }
            m_GainItemProp[itemId] += count;
            DYItemItem item = Global.gApp.gGameData.ItemDataN.Get(itemId);
            // Only these show types count toward the box total and notify listeners; other items
            // are still recorded per id.
            if (item.showtype == DYItemTypeConstVal.Equipment || item.showtype == DYItemTypeConstVal.WeaponQuality || item.showtype == DYItemTypeConstVal.General)
            {
                m_ItemBoxTotal += count;
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PropItemAdd);
            }
        }

        public int GetItemPropCount()
        {
            // Fractional totals are truncated, e.g. 2.7 reads as 2.
            return (int)m_ItemBoxTotal;
        }

        public void GameItemTrigger(DYLockObj player, bool isFiy)
        {
            Vector3 position = player.transform.position;
            List<DYBattleBaseProp> dropItems = GetPropList(DYPropType.Item).GetAll();
            // A copy is iterated so changes the calls below make to the Item list do not disturb
            // the loop.
            List<DYBattleBaseProp> itemsCopy = new List<DYBattleBaseProp>(dropItems);
            foreach (DYBattleBaseProp item in itemsCopy)
            {
                if (item != null && item.CanBeSelected())
                {
                    // When isFiy is true the item is locked onto the player via SetHeroLock; when
                    // false AddRes is called on it at once.
                    if (isFiy)
                    {
                        item.SetHeroLock(player);
                    }
                    else
                    {
                        item.AddRes();
                    }
                }
            }
        }

        // 初始化一个对象
        private DYBattleBaseProp PopPropObj(string prefabName, Transform parent)
        {
            DYBattleBaseProp prop = GetPool(prefabName).Spawn(CreatePoolBaseProp, prefabName);
            // SetParent with false keeps the prefab's local transform; every spawn gets a fresh
            // guid.
            prop.transform.SetParent(parent, false);
            prop.SetGuid(GetGuid());
            return prop;
        }

        // 回收对象
        private void PushPropObj(DYBattleBaseProp prop)
        {
            // Objects with no pool name are destroyed outright; those made by CreatePoolBaseProp
            // carry their prefab name and go back to that pool.
            if (prop.PoolName == string.Empty)
            {
                Global.gApp.gResMgr.DestroyObj(prop.gameObject);
            }
            else
            {
                DYClassPool<DYBattleBaseProp> pool = GetPool(prop.PoolName);
                pool.DeSpawn(prop);
            }
        }

        private DYBattleBaseProp CreatePoolBaseProp(string prefabName)
        {
            DYBattleBaseProp prop = Global.gApp.gResMgr.InstantiateObj(prefabName).GetComponent<DYBattleBaseProp>();
            // The prefab name doubles as the pool key, which is how PushPropObj finds the right
            // pool.
            prop.PoolName = prefabName;
            return prop;
        }

        private DYClassPool<DYBattleBaseProp> GetPool(string poolName)
        {
            if (!m_PropPool.TryGetValue(poolName, out DYClassPool<DYBattleBaseProp> pool))
            {
                pool = new DYClassPool<DYBattleBaseProp>();
                pool.Init();
                m_PropPool.Add(poolName, pool);
            }
            return pool;
        }

        private int GetGuid()
        {
            m_GuidRef++;
            return m_GuidRef;
        }

        //可放置区域
        private List<Vector3> GetAvailablePosition(float radius, Vector3 startPos, int splitCount = 8)
        {
            // Eight points 45 degrees apart; sin on x and cos on y start at (0, radius) above the
            // drop and run clockwise, e.g. i = 2 gives (radius, 0).
            float gapValue = Mathf.PI * 2 / splitCount;
            List<Vector3> availablePos = new List<Vector3>();
            for (int i = 0; i < splitCount; i++)
            {
                float curVal = gapValue * i;
                bool result = true;
                Vector3 pos = startPos + new Vector3(radius * Mathf.Sin(curVal), radius * Mathf.Cos(curVal), 0);
                // A point is rejected if it is near a prop of any type from ExpLV to Max.
                for (int j = DYPropType.ExpLV; j <= DYPropType.Max; j++)
                {
                    if (IsRepetitionPosProp(pos, j))
                    {
                        result = false;
                        break;
                    }
                }
                if (result)
                {
                    availablePos.Add(pos);
                }
            }
            return availablePos;
        }

        private bool IsRepetitionPosProp(Vector3 pos, int dropType)
        {
            List<DYBattleBaseProp> dropItems = GetPropList(dropType).GetAll();
            for (int i = 0; i < dropItems.Count; i++)
            {
                float value = Vector3.Distance(dropItems[i].transform.position, pos);
                // Within 2 units, inclusive, counts as occupied.
                if (value <= 2)
                {
                    return true;
                }
            }
            // Also blocked when a circle of radius 0.4 touches a static map collider.
            Collider2D collider = Physics2D.OverlapCircle(pos, 0.4f, BattleConfig.StaticMapMask);
            if (collider != null)
            {
                return true;
            }
            return false;
        }

        public void ClearInvalidProp()
        {
            m_Props.Foreach((propList) => {
                propList.Foreach((prop) => {
                    // Props that report no target are removed and returned to their pools.
                    if (!prop.HasTarget())
                    {
                        RemoveProp(prop);
                    }
                });
            });
        }
    }
}
