/*
 * Tracks battle pass progress per pass group, namely which rewards of each tier were claimed and
 * whether paid tiers were bought, stored in the "battlepass" save file. Tier 0 is free and tiers 1
 * and 2 need a purchased token, so red dots appear for unlocked, unclaimed rewards in tiers the
 * player can claim. Group entries are created on first access, and InitDataImp moves older
 * single-pass fields into group 1.
 */
using System.Collections.Generic;
using MELVILIX.SDK;
using MELVILIX.Skip;

namespace MELVILIX.DataMgr
{
    public class DYBattlePassMgr : DYBaseDataMgr<DYBattlePassDTO>
    {
        public bool IsKeyNodeTips = false;
        public DYBattlePassMgr()
        {

        }

        public override void LoadLocalData()
        {
            LoadFileImp("battlepass");
        }

        public override void InitDataImp()
        {
            CheckData();
        }
        
        public bool SystemIsOpen()
        {
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.BattlePass, false))
            {
                return false;
            }
            return true;
        }
        
        public bool IsShowRed()
        {
            if(!SystemIsOpen())
            {
                return false;
            }
            for (int i = 0; i < Global.gApp.gGameData.BattlePassGroup.items.Length; i++)
            {
                var group = Global.gApp.gGameData.BattlePassGroup.items[i];
                if (CheckPassGroupRed(group.id))
                {
                    return true;
                }
            }
            return false;
        }
        public bool CheckPassGroupRed(int id)
        {
            // A pass item counts as unlocked once the main pass index reaches its condition, e.g.
            // index 12 unlocks items with condition 12 or less. Any unlocked item with an
            // unclaimed reward in an available tier makes the group red.
            List<DYFF_BattlePassItem> data = Global.gApp.gGameData.BattlePassTypeMap[id];
            DYBattlePassItemDTO passData = GetPassItemDTOById(id);
            int mainPassIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
            for (int i = 0; i < data.Count; i++)
            {
                var item = data[i];
                if (mainPassIndex >= item.condition)      //解锁
                {
                    if (!passData.GetRewardDTO(0).IsReceives(item.id))
                    {
                        return true;
                    }
                    if (!passData.GetRewardDTO(1).IsReceives(item.id) && passData.GetRewardDTO(1).IsBuyToken())
                    {
                        return true;
                    }
                    if (!passData.GetRewardDTO(2).IsReceives(item.id) && passData.GetRewardDTO(2).IsBuyToken())
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        public static void OnBuyProductSucess(int payId)
        {
            DYBattlePassMgr passMgr = Global.gApp.gSystemMgr.gBattlePassMgr;
            DYFF_PayItem data = Global.gApp.gGameData.FF_PayData.Get(payId);
            // Only pay items configured as pass tokens apply.
            if(data==null || data.cfg != DYProductCfg.PassRewardToken)         //Pass通行证商品
            {
                return;
            }

            var passGroup = Global.gApp.gGameData.BattlePassGroup;
            for (int i = 0; i < passGroup.items.Length; i++)
            {
                // The group's first pay id unlocks tier 1 and its second unlocks tier 2; the loop
                // stops at the first match. The red-dot refresh is broadcast even when no group
                // matches.
                if(passGroup.items[i].PayId[0] == payId)
                {
                    passMgr.GetPassItemDTOById(passGroup.items[i].id).GetRewardDTO(1).BuyTokenState = 1;
                    passMgr.SaveLocalData();
                    break;
                }
                if(passGroup.items[i].PayId[1] == payId)
                {
                    passMgr.GetPassItemDTOById(passGroup.items[i].id).GetRewardDTO(2).BuyTokenState = 1;
                    passMgr.SaveLocalData();
                    break;
                }
            }
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckPassRewardRed);
        }
        public DYBattlePassItemDTO GetPassItemDTOById(int id)
        {
            for (int i = 0; i < m_GameData.BattlePassItemDTOs.Count; i++)
            {
                if (m_GameData.BattlePassItemDTOs[i].Id == id)
                {
                    return m_GameData.BattlePassItemDTOs[i];
                }
            }
            // Unknown ids get a new saved entry, so read paths such as red-dot checks can add
            // groups to the data.
            DYBattlePassItemDTO itemDTO = new DYBattlePassItemDTO(id);
            m_GameData.BattlePassItemDTOs.Add(itemDTO);
            SaveLocalData();
            return itemDTO;
        }
        public void UpdateRewardReceives(int groupId,int type, int passId)
        {
            // Records passId as claimed for the tier, creating the group entry if it is missing.
            GetPassItemDTOById(groupId).GetRewardDTO(type).RewardReceives.Add(passId);
            SaveLocalData();
        }
        private void CheckData()
        {
            bool isSave = false;
            int defaultId = 1;
            DYBattlePassItemDTO itemDTO = GetPassItemDTOById(defaultId);

            // Moves data from older top-level fields into group 1: free claims into tier 0, and
            // the token flag and token claims into tier 2. Each old field is cleared after moving,
            // so the migration runs once, and a save is marked only if something moved.
            if (m_GameData.FreeReceives.Count > 0)
            {
                itemDTO.RewardItems[0].RewardReceives.AddRange(m_GameData.FreeReceives);
                m_GameData.FreeReceives.Clear();
                isSave = true;
            }
            if (m_GameData.IsBuyToken == 1)
            {
                m_GameData.IsBuyToken = 0;
                itemDTO.RewardItems[2].BuyTokenState = 1;
                isSave = true;
            }
            if (m_GameData.TokenReceives.Count > 0)
            {
                itemDTO.RewardItems[2].RewardReceives.AddRange(m_GameData.TokenReceives);
                m_GameData.TokenReceives.Clear();
                isSave = true;
            }
            if(isSave)
            {
                SaveLocalData();
            }
        }
    }
}
