/*
 * Manages time-based chests on main passes. Each pass row's timeRewards is a flat list of pairs
 * (required play time, reward id). A pass's saved best PlayTime reaching a threshold moves that
 * chest from state 0 to state 1 through ArriveReward, which saves. ReceiveRewardVB grants a chest
 * only in state 1, then records the receipt. Init repeats the threshold check for every pass up to
 * the next usable one, and the query methods scan for state 1 to drive selection and red dots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr {
    public class DYPassRewardsMgr : DYBaseDataMgr<DYPassRewardsDTO> {
        public override void LoadLocalData() {
            this.LoadFileImp("passdrewards");
        }

        public override void InitDataImp() {
            CheckRewardItemDtoInfo();
        }

        protected override void ClearLocalDataImp() {
        }

        /// <summary>
        /// 更新宝箱状态
        /// </summary>
        public void UpdateRewardsState(DYPassInfo passInfo) {
            var passItemDTO = Global.gApp.gSystemMgr.gPassMgr.GetPassItemDTO(passInfo.PassId);
            var passItem = Global.gApp.gGameData.PassDataN.Get(passInfo.PassId);
            // For example, [60, 5001, 180, 5002] defines two chests, at 60 and 180.
            var massIntArr = passItem.timeRewards;
                var arrLength = massIntArr.Length / 2;
                for (int j = 0; j < arrLength; ++j) {
                    var rewardsItemDTO = GetPassRewardItemDTO(passInfo.PassId, massIntArr[j*2 + 1]);
                    // Uses the saved best PlayTime, so it reflects a new record only after the
                    // pass manager has updated it. Each newly reached chest saves separately.
                    if (passItemDTO.PlayTime >= massIntArr[j*2] && rewardsItemDTO.state == 0) {
                        ArriveReward(passInfo.PassId, massIntArr[j*2 + 1]);
                    }
                }
        }

        /// <summary>
        /// 初始化所有宝箱状态
        /// </summary>
        private void CheckRewardItemDtoInfo() {
            var nextPassId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
            // Covers FirstPass through the next usable pass inclusive, reading each table row
            // directly.
            for (var i = DYPassMgr.FirstPass; i <= nextPassId; ++i) {
                var passItem = Global.gApp.gGameData.PassDataN.Get(i);
                var passItemDTO = Global.gApp.gSystemMgr.gPassMgr.GetPassItemDTO(i);
                var passArr = passItem.timeRewards;
                var passArrLength = passArr.Length / 2;
                for (var j = 0; j < passArrLength; ++j) {
                    var rewardsItemDTO = GetPassRewardItemDTO(i, passArr[j*2 + 1]);
                    if (passItemDTO.PlayTime >= passArr[j*2] && rewardsItemDTO.state == 0) {
                        ArriveReward(i, passArr[j*2 + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// 当前关卡除开是否存在宝箱可领取
        /// </summary>
        public bool HaveArrivable(int passId) {
            var passItem = Global.gApp.gGameData.PassDataN.Get(passId);
            if (passItem == null) {
                return false;
            }
            var massIntArr = passItem.timeRewards;
            var arrLength = massIntArr.Length / 2;
            var isArrivable = false;
            for (var j = 0; j < arrLength; ++j) {
                var rewardsItemDTO = GetPassRewardItemDTO(passId, massIntArr[j*2 + 1]);
                // State 1 means reached but not yet received. The loop keeps scanning, but the
                // result only turns true.
                if (rewardsItemDTO.state == 1) {
                    isArrivable = true;
                }
            }
            return isArrivable;
        }

        /// <summary>
        /// 最后一个拥有宝箱可领取的关卡id
        /// </summary>
        public int GetLasetArrivablePassId() {
            var nextPassId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
            // Searches downward from the next usable pass. If no pass has a claimable chest, it
            // falls back to the next usable pass id.
            for (var i = nextPassId; i >= DYPassMgr.FirstPass; --i) {
                if (HaveArrivable(i)) {
                    return i;
                }
            }
            return nextPassId;
        }

        /// <summary>
        /// 主线领取红点
        /// </summary>
        public bool HaveRedTips(int _startPassId = 0, int _endPassId = 0) {
            var nextPassId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
            // Bounds below FirstPass, including the default 0, fall back to FirstPass for the
            // start and the next usable pass for the end.
            var startPassId = _startPassId >= DYPassMgr.FirstPass ? _startPassId : DYPassMgr.FirstPass;
            var endPassId = _endPassId >= DYPassMgr.FirstPass ? _endPassId : nextPassId;
            var isArrivable = false;
            for (var i = startPassId; i <= endPassId; ++i) {
                var passItem = Global.gApp.gGameData.PassDataN.Get(i);
                var arrLength = passItem.timeRewards.Length / 2;
                for (var j = 0; j < arrLength; ++j) {
                    if (GetPassRewardItemDTO(i, passItem.timeRewards[j*2 + 1]).state == 1) {
                        isArrivable = true;
                    }
                }
            }
            return isArrivable;
        }

        /// <summary>
        /// 宝箱奖励配置
        /// </summary>
        public DYPassRewardsItem GetPassRewardItem(int rewardId) {
            if (rewardId > 0) {
                return Global.gApp.gGameData.PassRewardsDataN.Get(rewardId);
            }
            return null;
        }

        /// <summary>
        /// 宝箱领取后产生数据
        /// </summary>
        public DYPassRewardsItemDTO GetPassRewardItemDTO(int passId, int rewardId) {
            // Non-positive ids return null instead of a data entry.
            if (rewardId > 0 && passId > 0) {
                return m_GameData.GetPassRewardsItemDTO(passId, rewardId);
            }
            return null;
        }

        /// <summary>
        /// 领取宝箱
        /// </summary>
        public List<DYItemDTO> ReceiveRewardVB(int passId, int index) {
            // index selects a pair, so index 1 reads the reward id at timeRewards[3].
            var rewardId = Global.gApp.gGameData.PassDataN.Get(passId).timeRewards[index*2 + 1];
            var passRewardsItemDTO = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItemDTO(passId, rewardId);
            var passRewardsItem = Global.gApp.gSystemMgr.gPassRewardsMgr.GetPassRewardItem(rewardId);
            var itemList = new List<DYItemDTO>();
            // Only a chest in state 1 is granted and recorded. Otherwise an empty list is
            // returned.
            if (passRewardsItemDTO.state == 1) {
                // content holds the item id and base count, and the count is adjusted for the pass
                // by DropGoldNewItemDTO.
                var item = DYDropMgr.DropGoldNewItemDTO(passRewardsItem.content[0], passRewardsItem.content[1], passId, 8);
                //发东西
                Global.gApp.gGameItemFactory.AddItem(item, itemList);
                //保存数据
                m_GameData.ReceiveReward(passId, rewardId);
                SaveLocalData();
            }
            return itemList;
        }

        public void ArriveReward(int passId, int rewardItemId) {
            // The state change lives in the saved data, and it is saved right away.
            m_GameData.ArriveReward(passId, rewardItemId);
            SaveLocalData();
        }

        public ItemIconNode InitRewardsItemNode(int id, int passId, double num, Transform parent) {
            var iconNode = DYUIResCfg.GetItemIconNode(parent);
            // The displayed count goes through the same pass-based adjustment as granted rewards.
            num = DYDropMgr.DropGoldCount(id, num, passId);
            iconNode.Init(id, num);

            return iconNode;
        }
    }
}
