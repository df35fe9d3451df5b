/*
 * Collects privilege IDs from a list of source delegates and reads them against the Privileges
 * config table. Each public query calls GetAllPrivilege, which invokes every registered source
 * again and joins their lists. It then looks each ID up with Privileges.Get, skips IDs with no
 * config entry and filters by privilege type. The float parameter array means something different
 * for each type: one value to sum, (item, count) pairs, (item, min, max) triples, or a list of
 * IDs. Nothing is cached, so every call reflects what the sources return at that moment.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// 特权管理器，统一聚合所有特权来源，对外提供查询接口。
    /// 特权来源的行为完全自描述：每个来源定义自己的参数格式（由特权类型决定），
    /// 本类只负责按类型过滤、聚合求和。
    /// </summary>
    public class DYPrivilegeMgr
    {
        // 所有特权来源列表
        private List<System.Func<List<int>>> m_AllPrivilegeSource;

        /// <summary>
        /// Only the tower PVP season manager's static GetPrivileges is registered here, and every
        /// query below reads the IDs it returns.
        /// </summary>
        public DYPrivilegeMgr()
        {
            m_AllPrivilegeSource = new List<System.Func<List<int>>>();
            m_AllPrivilegeSource.Add(DYTowerPvpSeasonMgr.GetPrivileges);
        }

        /// <summary>
        /// 通用数值特权求和（适用于参数格式为 [paramA] 的简单数值特权）
        /// 遍历所有来源的全部特权 ID，对指定类型且参数合法的特权求和。
        /// </summary>
        /// <param name="privilegeType">特权类型</param>
        public float GetGenericNumericSummation(int privilegeType)
        {
            float sum = 0f;
            List<int> allPrivilege = GetAllPrivilege();
            DYPrivilege allPrivilegeConfig = Global.gApp.gGameData.Privileges;

            // An ID returned twice, by one source or by two, is added twice, and privileges with
            // an empty parameter array are ignored. Example: two matching privileges with
            // parameters [5] and [3] give 8.
            for (int i = 0; i < allPrivilege.Count; i++)
            {
                DYPrivilegeItem item = allPrivilegeConfig.Get(allPrivilege[i]);
                if (item != null
                    && item.type == privilegeType
                    && item.parameter.Length >= 1)
                {
                    sum += item.parameter[0];
                }
            }
            return sum;
        }

        /// <summary>
        /// 获取天梯赛段位奖励物品
        /// </summary>
        public Dictionary<int, int> GetApexGauntletRewardsItem()
        {
            // Counts for the same item ID from different privileges are merged by AddItemMap
            // rather than overwritten.
            Dictionary<int, int> itemMap = new Dictionary<int, int>();
            DYPrivilege allPrivilegeConfig = Global.gApp.gGameData.Privileges;
            List<int> allPrivilege = GetAllPrivilege();
            for (int i = 0; i < allPrivilege.Count; i++)
            {
                DYPrivilegeItem item = allPrivilegeConfig.Get(allPrivilege[i]);
                if (item == null) continue;

                if (item.type == DYPrivilegeType.ApexGauntletItemFixed
                    && item.parameter.Length >= 2)
                {
                    // Fixed rewards are read as (itemId, count) pairs. Parameters [1001, 5, 1002,
                    // 2] add 5 of item 1001 and 2 of item 1002.
                    for (int j = 0; j < item.parameter.Length; j += 2)
                    {
                        AddItemMap(itemMap, EZMath.IDFloatToInt(item.parameter[j]), EZMath.IDFloatToInt(item.parameter[j + 1]));
                    }
                }
                else if (item.type == DYPrivilegeType.ApexGauntletItemRandom
                    && item.parameter.Length >= 3)
                {
                    // Random rewards are read as (itemId, min, max) triples. Unity's float
                    // Random.Range picks a value between min and max inclusive, and
                    // EZMath.IDFloatToInt then converts it, so repeated calls can return different
                    // counts.
                    for (int j = 0; j < item.parameter.Length; j += 3)
                    {
                        AddItemMap(itemMap, EZMath.IDFloatToInt(item.parameter[j]), EZMath.IDFloatToInt(Random.Range(item.parameter[j + 1], item.parameter[j + 2])));
                    }
                }
            }
            return itemMap;
        }

        /// <summary>
        /// 获取战斗内附加Buff指定特权列表
        /// </summary>
        /// <param name="passType">1,爬塔, 2,饰品, 3,天梯</param>
        /// <returns></returns>
        public List<int> GetPrivilegeBattleCitiao(int passType)
        {
            List<int> privilegeIds = new List<int>();
            // Only pass type 3 maps to a privilege type. Types 1 and 2 keep -1 and get an empty
            // list.
            int privilegeType = -1;
            if (passType == 3)
            {
                privilegeType = DYPrivilegeType.ApexGauntletCitiao;
            }

            if (privilegeType < 0)
            {
                return privilegeIds;
            }

            foreach (int privilegeId in GetAllPrivilege())
            {
                DYPrivilegeItem item = Global.gApp.gGameData.Privileges.Get(privilegeId);
                if (item != null && item.type == privilegeType)
                {
                    // Every parameter of a matching privilege is taken as an ID. The cast
                    // truncates toward zero, and IDs from several privileges are appended in
                    // source order with duplicates kept.
                    foreach (float value in item.parameter)
                    {
                        privilegeIds.Add((int)value);
                    }
                }
            }
            return privilegeIds;
        }

        /// <summary>
        /// Adds to an existing count instead of throwing on a repeated key, as Dictionary.Add alone
        /// would.
        /// </summary>
        private void AddItemMap(Dictionary<int, int> itemMap, int itemId, int itemCount)
        {
            if (itemMap.ContainsKey(itemId))
            {
                itemMap[itemId] += itemCount;
            }
            else
            {
                itemMap.Add(itemId, itemCount);
            }
        }

        private List<int> GetAllPrivilege()
        {
            List<int> ls = new List<int>();
            // 聚合所有特权来源
            for (int i = 0; i < m_AllPrivilegeSource.Count; i++)
            {
                // A source that returns null or an empty list is skipped. The combined list keeps
                // source order and any duplicates.
                List<int> resolved = m_AllPrivilegeSource[i]();
                if (resolved != null && resolved.Count > 0)
                {
                    ls.AddRange(resolved);
                }
            }

            return ls;
        }
    }
}
