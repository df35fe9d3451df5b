/*
 * Comparison functions that return a negative, zero or positive int for ordering robots,
 * equipment, props, rewards, warning progress and cost slots. Each one tries its criteria in a
 * fixed order and stops at the first difference. Descending order comes from subtracting the left
 * value from the right one, or from passing the right argument first to GetBoolResult. PosSort
 * gives equipment positions a display order separate from their numbers.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    public static class SortFunc
    {
        /// <summary>
        /// Position to display rank: 1 then 5, 3, 4 and 2, so position 5 sorts second and position
        /// 2 last.
        /// </summary>
        public static Dictionary<int, int> PosSort = new Dictionary<int, int>()
        {
            {
                1,
                1
            },
            {
                2,
                5
            },
            {
                3,
                3
            },
            {
                4,
                4
            },
            {
                5,
                2
            },
        };
        /// <summary>
        /// false sorts before true. Calling it with the right value first reverses that, putting
        /// true first.
        /// </summary>
        static private int GetBoolResult(bool lResult,bool rResult)
        {
            if (lResult == false && rResult == true)
            {
                return -1;
            }
            if (lResult == true && rResult == false)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Equal values, and any comparison with NaN, give 0.
        /// </summary>
        static private int CompareFloat(float lResult,float rResult)
        {
            if (lResult < rResult)
            {
                return -1;
            }
            if (lResult > rResult)
            {
                return 1;
            }
            return 0;
        }
        
        static public int RobotDefault(RobotInfo lData,RobotInfo rData)
        {
            int result = 0;
            if (result == 0)
            {
                // Fusable robots first, then equipped ones, then unlocked ones. Ties fall through
                // to rank, natural, level and sort value, each in descending order.
                result = GetBoolResult(rData.IsAbleToFuse(), lData.IsAbleToFuse());
            }
            if (result == 0)
            {
                result = GetBoolResult(rData.IsEquipped(), lData.IsEquipped());
            }
            if (result == 0)
            {
                result = GetBoolResult(lData.IsLocked(), rData.IsLocked());
            }
            if (result == 0)
            {
                // Higher rank first; for example, rank 5 against rank 3 gives 5 minus 3 = 2 when
                // the left robot has rank 3, so the left robot sorts after.
                result = rData.GetRank() - lData.GetRank();
            }
            if (result == 0)
            {
                result = rData.GetNatural() - lData.GetNatural();
            }
            if (result == 0)
            {
                result = rData.GetLevel() - lData.GetLevel();
            }
            if (result == 0)
            {
                result = rData.GetSort() - lData.GetSort();
            }
            return result;
        }

        public static int GetPosSortIndex(int pos)
        {
            if (PosSort.ContainsKey(pos))
            {
                return PosSort[pos];
            }
            // An unlisted position gives 0, which sorts ahead of every listed position.
            return 0;
        }
        static public int EquipMainDefault(EquipInfo lData,EquipInfo rData)
        {
            // Higher rank, then higher natural, then PosSort order. After that, worn items come
            // first, then lower item id, then lower group id.
            int result = rData.GetRank() - lData.GetRank();
            if (result == 0)
            {
                result = rData.GetNatural() - lData.GetNatural();
            }
            if (result == 0)
            {
                result = GetPosSortIndex(lData.GetPos()) - GetPosSortIndex(rData.GetPos());
            }
            if (result == 0)
            {
                result = GetBoolResult(rData.IsWear(), lData.IsWear());
            }
            if (result == 0)
            {
                result = lData.GetItemId() - rData.GetItemId();
            }
            if (result == 0)
            {
                result = lData.GetGroupId() - rData.GetGroupId();
            }
            return result;
        }
        static public int EquipFuseOnEquipSelect(EquipInfo lData,EquipInfo rData)
        {
            // Same order as EquipMainDefault without the position step.
            int result = 0;
            if (result == 0)
            {
                result = rData.GetRank() - lData.GetRank();
            }
            if (result == 0)
            {
                result = rData.GetNatural() - lData.GetNatural();
            }
            if (result == 0)
            {
                result = GetBoolResult(rData.IsWear(), lData.IsWear());
            }
            if (result == 0)
            {
                result = lData.GetItemId() - rData.GetItemId();
            }
            if (result == 0)
            {
                result = lData.GetGroupId() - rData.GetGroupId();
            }
            return result;
        }

        static public int PropFuseDefault(PropInfo lData,PropInfo rData)
        {
            // Higher rank first; no other tie-break.
            return rData.GetRank() - lData.GetRank();
        }
        static public int PropEquipResetDefault(PropInfo lData,PropInfo rData)
        {
            int result = 0;
            if (result == 0)
            {
                // Props where IsEquip is false sort before those where it is true.
                result = GetBoolResult(lData.IsEquip(), rData.IsEquip());
            }
            return result;
        }
        /// <summary>
        /// 宝箱排序
        /// </summary>
        static public int RewardDefault(RewardInfo lData,RewardInfo rData)
        {
            int result = 0;
            if (result == 0)
            {
                // Higher sort value first, then higher source value.
                result = rData.GetSort() - lData.GetSort();
            }
            if (result == 0)
            {
                result = rData.GetSrc() - lData.GetSrc();
            }
            return result;
        }
        /// <summary>
        /// 预警进度排序
        /// </summary>
        static public int PreWarDefault(PreWarInfo lData,PreWarInfo rData)
        {
            int result = 0;
            if (result == 0)
            {
                // Lower progress first.
                result = CompareFloat(lData.GetProgress(),rData.GetProgress());
            }
            return result;
        }
        static public int EquipCostInfoDefault (EquipCostInfo lData,EquipCostInfo rData)
        {
            int result = 0;
            if (result == 0)
            {
                // Same-id slots sort before all others.
                result = GetBoolResult(rData.IsBySameId(), lData.IsBySameId());
            }
            return result;
        }
    }
}
