/*
 * Wraps one citiao config row inside its group and tracks whether it has been activated and which
 * battle object was created for it. Activation goes through the owning group.
 */
using UnityEngine;
namespace MELVILIX
{
    /// <summary>
    /// 一条
    /// </summary>
    public class DYCiTiaoItemData
    {
        public DYCitiaoItem CitiaoItem { get; set; }

        public int CiTiaoLv { get; private set; }
        public DYCiTiaoBaseGroup CiTiaoBaseGroup { get; set; }
        public DYBattleCiTiaoBaseItem BattleCiTiaoBaseItem { get; set; }
        public bool Used { get; set; }

        public DYCiTiaoItemData(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCitiaoItem citiaoItem)
        {
            Used = false;
            // Slot comes from the id's last digit minus one: an id ending in 3 gives 2 (Lv3ID),
            // one ending in 5 gives 4 (LvExtern), and one ending in 0 gives -1.
            CiTiaoLv = citiaoItem.id % 10 - 1;
            CiTiaoBaseGroup = ciTiaoBaseGroup;
            CitiaoItem = citiaoItem;
        }

        public void SetItemUsed()
        {
            // The group call creates the battle object when the item is unused; Used is then set
            // true here as well.
            CiTiaoBaseGroup.SetCiTiaoUsed(this);
            Used = true;
        }

        public bool HasLogo()
        {
            return CitiaoItem.logo > 0;
        }

        /// <summary>
        /// 获取条组
        /// </summary>
        /// <returns></returns>
        public int GetGroupId()
        {
            return CiTiaoBaseGroup.GetCitiaoGroupId();
        }

        public bool IsUpCiTiao()
        {
            return DYDataReplaceUtils.IsBattleUpCiTiao(CitiaoItem.id);
        }

    }
}
