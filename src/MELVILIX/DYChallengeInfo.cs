/*
 * Presents challenge chapters and their passes for the UI. A ChallengeChapterInfo is built from a
 * group row and creates one ChallengePassInfo for each pass id, in order, with index 0, 1, 2 and
 * so on. Chapter status methods combine the per-pass passed and reward flags. Every
 * ChallengePassInfo reads those flags from the challenge manager's stored DTO each time, so
 * MarkPassed and MarkRewardCollected write through to that shared data instead of a local copy.
 * Chapter unlock depends on the pass manager, and a pass inside an unlocked chapter opens once the
 * pass at the index before it is passed.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    public class ChallengeChapterInfo : IVirtualElementData
    {
        private readonly DYChallenge_GroupItem m_Item;
        private readonly List<ChallengePassInfo> m_PassList;
        /// <summary>
        /// Stored as 0 or 1 by MarkNew; any positive value reads as new.
        /// </summary>
        private int m_IsNew;

        public ChallengeChapterInfo(DYChallenge_GroupItem groupItem)
        {
            // Capacity 4 is only an initial size; the loop adds as many passes as the group lists.
            m_PassList = new List<ChallengePassInfo>(4);
            m_Item = groupItem;
            // The array position becomes the pass index, so indices are contiguous from 0, which
            // IsPassLocked and GetNextPass rely on.
            for (int i = 0; i < m_Item.challengeGroup.Length; i++)
            {
                ChallengePassInfo info = new ChallengePassInfo(
                    m_Item.challengeGroup[i],
                    i,
                    m_Item.id
                );
                m_PassList.Add(info);
            }
        }

        public int GetChapterId()
        {
            return m_Item.id;
        }
        public string GetChapterName()
        {
            // Only the last three digits of the id are shown; for example, id 2003 with name "X"
            // gives "3.X".
            return m_Item.id % 1000 + "." + m_Item.name.Localize();
        }

        public string GetIcon()
        {
            // The chapter icon is the first pass's image; a chapter with no passes gives an empty
            // string.
            if (m_PassList.Count > 0)
            {
                return m_PassList[0].GetIcon();
            }
            return string.Empty;
        }

        public bool IsLocked()
        {
            // The chapter opens once the pass manager reports the configured unlock pass as
            // passed.
            return !Global.gApp.gSystemMgr.gPassMgr.IsPassed(m_Item.pass);
        }

        public bool IsDone()
        {
            // Done means every pass is passed and has its reward collected; a chapter with no
            // passes counts as done.
            foreach (ChallengePassInfo info in m_PassList)
            {
                if (!info.IsPassed() || info.HasReward())
                    return false;
            }
            return true;
        }

        public bool IsPassed()
        {
            // A chapter with no passes counts as passed.
            foreach (ChallengePassInfo info in m_PassList)
            {
                if (!info.IsPassed())
                    return false;
            }
            return true;
        }

        public int GetUncollectedRewardCount()
        {
            int result = 0;
            foreach (ChallengePassInfo info in m_PassList)
            {
                // Counts passes that are cleared but whose reward is still waiting to be
                // collected.
                if (info.IsPassed() && info.HasReward())
                    result += 1;
            }
            return result;
        }

        public int GetUnlockPassSerialNumber()
        {
            // One-based position of the unlock pass relative to FirstPass; for example, a pass
            // equal to FirstPass + 4 gives 5.
            return GetUnlockPassId() - MELVILIX.DataMgr.DYPassMgr.FirstPass + 1;
        }

        public int GetUnlockPassId()
        {
            return m_Item.pass;
        }

        public int GetPassedCount()
        {
            int result = 0;
            foreach (var info in m_PassList)
            {
                if (info.IsPassed())
                    result += 1;
            }
            return result;
        }

        public bool IsNew()
        {
            return m_IsNew > 0;
        }

        public bool IsPassLocked(ChallengePassInfo pass)
        {
            if (IsLocked())
            {
                return true;
            }
            // Index 0 has no predecessor, so the first pass of an unlocked chapter is always open.
            // Any other pass needs the pass just before it to be passed.
            int index = pass.GetPassIndex() - 1;
            if (index < 0)
            {
                return false;
            }
            ChallengePassInfo last = GetPassByIndex(index);
            return !last.IsPassed();
        }

        public List<ChallengePassInfo> GetPassList()
        {
            return m_PassList;
        }

        public ChallengePassInfo GetPassByIndex(int index)
        {
            // Linear search on the stored index; null if no pass has that index.
            foreach (var info in m_PassList)
            {
                if (info.GetPassIndex() == index)
                    return info;
            }
            return null;
        }

        public ChallengePassInfo GetPassByPassId(int passId)
        {
            foreach (ChallengePassInfo info in m_PassList)
            {
                if (info.GetBattlePassId() == passId)
                    return info;
            }
            return null;
        }

        public void MarkNew(bool isNew)
        {
            m_IsNew = isNew ? 1 : 0;
        }
    }

    public class ChallengePassInfo
    {
        /// <summary>
        /// Fetched from the challenge manager's local data on every access, so reads always see,
        /// and writes always change, the shared record for this challenge id.
        /// </summary>
        private DYPassChallengeItemDTO m_Dto => Global.gApp.gSystemMgr.gChallengeMgr.GetLocalData().GetChallengeItemDTO(m_ChallengeItem.id);

        private readonly DYChallenge_DataItem m_ChallengeItem;
        private readonly int m_PassIndex;
        private readonly int m_ChapterId;
        private List<PropInfo> mFirstWinReward;
        
        
        public ChallengePassInfo(int passId, int index, int chapterId)
        {
            m_ChapterId = chapterId;
            m_PassIndex = index;
            m_ChallengeItem = Global.gApp.gGameData.ChallengeData.Get(passId);
        }

        public int GetId()
        {
            return m_ChallengeItem.id;
        }

        public int GetPassIndex()
        {
            return m_PassIndex;
        }

        public int GetBattlePassId()
        {
            return m_ChallengeItem.pass;
        }

        public int GetChapterId()
        {
            return m_ChapterId;
        }

        public string GetChapterName()
        {
            DYChallenge_GroupItem group = Global.gApp.gGameData.ChallengeGroup.Get(m_ChapterId);
            if (group)
            {
                return m_ChapterId % 1000 + "." + group.name.Localize();
            }
            return string.Empty;
        }
        
        /// <summary>
        /// 关卡的图标
        /// </summary>
        public string GetIcon()
        {
            return m_ChallengeItem.image;
        }

        public bool HasReward()
        {
            // rs 0 means the reward has not been collected; MarkRewardCollected sets it to 1.
            return m_Dto.rs == 0;
        }

        public bool IsPassed()
        {
            // Only ps equal to 1 counts as passed; MarkPassed sets exactly that.
            return m_Dto.ps == 1;
        }

        public int GetViewRange()
        {
            return m_ChallengeItem.visibleRange;
        }

        public List<PropInfo> GetFirstWinRewards()
        {
            // The list is created once and reused, so each call replaces the contents a previous
            // caller received.
            if (mFirstWinReward == null)
            {
                mFirstWinReward = new List<PropInfo>();
            }

            mFirstWinReward.Clear();
            // The reward array is read as id, count pairs; with an odd length the last element is
            // skipped, so [a, b, c, d, e] yields two rewards.
            int size = m_ChallengeItem.firstWinReward.Length / 2;
            for (int i = 0; i < size; ++i)
            {
                int itemId = m_ChallengeItem.firstWinReward[i * 2];
                int itemCount = m_ChallengeItem.firstWinReward[i * 2 + 1];
                PropInfo prop = new PropInfo();
                // Each count goes through DropGoldCount and is then truncated to int, so a
                // fractional result loses its decimals.
                prop.InitItem(itemId, (int)MELVILIX.DataMgr.DYDropMgr.DropGoldCount(itemId, itemCount), 0);
                mFirstWinReward.Add(prop);
            }

            return mFirstWinReward;
        }

        /// <summary>
        /// 强化词条信息
        /// </summary>
        public string GetEnhanceCiTiaoIcon()
        {
            // The four enhancement getters each look the row up again. A missing row gives an
            // empty string, or -1 for the id.
            DYCitiaoItem data = Global.gApp.gGameData.CitiaoDataN.Get(m_ChallengeItem.enhanceCiTiao);
            if (!data)
                return string.Empty;

            return data.citiaoIcon;
        }

        public string GetEnhanceCiTiaoDesc()
        {
            DYCitiaoItem data = Global.gApp.gGameData.CitiaoDataN.Get(m_ChallengeItem.enhanceCiTiao);
            if (!data)
                return string.Empty;

            return data.GetDesc();
        }
        
        public int GetEnhanceCiTiaoId()
        {
            DYCitiaoItem data = Global.gApp.gGameData.CitiaoDataN.Get(m_ChallengeItem.enhanceCiTiao);
            if (!data)
                return -1;

            return data.id;
        }
        
        public string GetEnhanceCiTiaoName()
        {
            DYCitiaoItem data = Global.gApp.gGameData.CitiaoDataN.Get(m_ChallengeItem.enhanceCiTiao);
            if (!data)
                return string.Empty;

            return DYDataReplaceUtils.GetReplaceTips(data.citiaoTips);
        }

        /// <summary>
        /// 挑战场景-双方角色及塔的培养等级建议
        /// </summary>
        public void GetChallengeContentHero(List<string> result)
        {
            // The caller's list is cleared and refilled with localized lines, so it can be reused
            // between calls.
            result.Clear();
            var challengeContents = m_ChallengeItem.challengeContent1;
            foreach (var challengeContent in challengeContents)
            {
                string content = challengeContent.Localize();
                result.Add(content);
            }
        }

        public void GetChallengeContentMonster(List<string> result)
        {
            result.Clear();
            var challengeContents = m_ChallengeItem.challengeContent2;
            foreach (var challengeContent in challengeContents)
            {
                string content = challengeContent.Localize();
                result.Add(content);
            }
        }
        
        public string GetLevelBG()
        {
            // Resource names are numbered from 1, so pass index 0 maps to challenge_btn1.
            return ResId.Format("UI/Icon/Challenge/challenge_btn{0}", GetPassIndex() + 1);
        }
        
        public string GetRewardIconReceived()
        {
            return ResId.Format("UI/Icon/Challenge/challenge_Ashbox{0}", GetPassIndex() + 1);
        }

        public string GetRewardIconNormal()
        {
            return ResId.Format("UI/Icon/Challenge/challenge_box{0}", GetPassIndex() + 1);
        }

        public string GetRewardIconCanGet()
        {
            return ResId.Format("UI/Icon/Challenge/challenge_receivebox{0}", GetPassIndex() + 1);
        }

        public ChallengePassInfo GetNextPass()
        {
            // The chapter's list is in index order, so the first higher index found is the next
            // pass; the last pass gives null.
            List<ChallengePassInfo> passInfos = Global.gApp.gSystemMgr.gChallengeMgr.GetChapter(m_ChapterId).GetPassList();
            foreach (var info in passInfos)
            {
                if (info.GetPassIndex() > GetPassIndex())
                    return info;
            }
            return null;
        }

        public void MarkPassed()
        {
            m_Dto.ps = 1;
        }

        public void MarkRewardCollected()
        {
            m_Dto.rs = 1;
        }
    }
}
