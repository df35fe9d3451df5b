/*
 * Looks up one award's item-table entry by id and keeps it in itemCfg without drawing anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattlePassCycleReward_AwardItem : DYBaseResUI
    {
        public DYItemItem itemCfg;

        public void InitUi(int itemId)
        {
            itemCfg = Global.gApp.gGameData.ItemDataN.Get(itemId);
        }
    }
}
