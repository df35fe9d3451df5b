/*
 * Keeps the player's name and rename count in the saved DTO and reads the rename cost item and
 * amount from the general config on load; each setter saves at once, and a name change is
 * broadcast.
 */
using UnityEngine;
using MELVILIX.DataMgr;
using DYProto;

namespace MELVILIX.DataMgr
{
    public class DYPlayerDataMgr : DYBaseDataMgr<DYPlayerDataDTO>
    {
        public static int RenameItemId;
        public static int RenameItemCount;

        public override void LoadLocalData()
        {
            LoadFileImp("playerdata");
            var renameCfg = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.RENAMEPRICE);
            RenameItemId = Global.gApp.IntParse(renameCfg.contents[0]);
            RenameItemCount = Global.gApp.IntParse(renameCfg.contents[1]);
        }

        public override void InitDataImp()
        {
        }

        public string Name
        {
            get { return m_GameData.name; }
            set
            {
                m_GameData.name = value;
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.PlayerChangeName);
            }
        }

        public int RenameCount
        {
            get { return m_GameData.renameCount; }
            set
            {
                m_GameData.renameCount = value;
                SaveLocalData();
            }
        }

        public bool ChangeName(string newName)
        {
            // The first rename is free; later ones must afford the configured item cost, which is
            // deducted before the name changes.
            if (RenameCount > 0)
            {
                //改名需要材料
                var itemDTO = DYItemDTO.GetItemDto(RenameItemId, RenameItemCount, DYBehaviorTypeConstVal.ReName);
                if (!Global.gApp.gGameItemFactory.CanReduceItem(itemDTO))
                {
                    return false;
                }
                Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
            }
            // Goes through the setter, so the count is saved before the name setter saves again
            // and broadcasts.
            RenameCount++;
            Name = newName;
            return true;
        }

        //登陆如果是第一次登录那么强制改名
        public bool IsNeedChangeName()
        {
            // True when no name is set or the player has never renamed.
            return string.IsNullOrEmpty(Name) || RenameCount == 0;
        }
    }
}
