/*
 * Keeps the player's challenge chapters and their passes, built from the challenge group config
 * plus the saved "passchallenge" data. InitDataImp fills an ordered chapter list and a pass-id
 * lookup, then subscribes to main-pass wins, which flag chapters as new; ClearLocalDataImp drops
 * that subscription. Pass wins, reward collection and clearing the new flags change the chapter
 * objects, save the data and broadcast so the UI refreshes. The red tip counts uncollected
 * rewards, but only once system 501 is unlocked. OnPassWin leaves the won chapter's id for
 * GetFirstShowChapterOffset, which reads it once and then resets it.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    public class DYChallengeMgr: DYBaseDataMgr<DYPassChallengeDTO>
    {
        /// <summary>
        /// Chapters in config order; the visibility and scroll-offset logic below depend on this
        /// order.
        /// </summary>
        private readonly List<ChallengeChapterInfo> m_ChapterList;
        /// <summary>
        /// Every pass of every chapter keyed by pass id, so a win is matched without walking the
        /// chapters.
        /// </summary>
        private readonly Dictionary<int, ChallengePassInfo> m_PassAllDic;
        /// <summary>
        /// Chapter of the latest challenge win, 0 when none is pending; set by OnPassWin and
        /// consumed by GetFirstShowChapterOffset.
        /// </summary>
        private int m_LastFightChapterId;

        public DYChallengeMgr()
        {
            m_ChapterList = new List<ChallengeChapterInfo>(32);
            m_PassAllDic = new Dictionary<int, ChallengePassInfo>(128);
        }
        
        public override void LoadLocalData()
        {
            LoadFileImp("passchallenge");
        }

        public override void InitDataImp()
        {
            InitPass();
            // Subscribed only after InitPass, since OnMainPassWin walks the chapter list.
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, OnMainPassWin);
        }
        
        protected override void ClearLocalDataImp()
        {
            base.ClearLocalDataImp();
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnMainPassWin);
        }

        public override bool HasRedTips()
        {
            return GetNoticeCount() > 0;
        }

        /// <summary>
        /// Clears both collections first so a repeated init rebuilds them rather than appending.
        /// New flags are restored from the chapter ids saved in NewChapter.
        /// </summary>
        private void InitPass()
        {
            m_ChapterList.Clear();
            m_PassAllDic.Clear();
            foreach (DYChallenge_GroupItem passItem in Global.gApp.gGameData.ChallengeGroup.items)
            {
                ChallengeChapterInfo challengeChapterInfo = new ChallengeChapterInfo(passItem);
                m_ChapterList.Add(challengeChapterInfo);
                if (m_GameData.NewChapter.Contains(challengeChapterInfo.GetChapterId()))
                {
                    challengeChapterInfo.MarkNew(true);
                }
                foreach (ChallengePassInfo chapterPassInfo in challengeChapterInfo.GetPassList())
                {
                    // Pass ids must be unique across all chapters, because Dictionary.Add throws
                    // on a duplicate key.
                    m_PassAllDic.Add(chapterPassInfo.GetId(), chapterPassInfo);
                }
            }
        }

        public bool IsSystemUnlock(bool withTips = false)
        {
            return DYUnlockSystemUtils.IsUnlockSystem(501, withTips);
        }

        public string GetLockContent()
        {
            // Fills localized text 55016 with the pass index that unlocks the system, read through
            // the global challenge manager.
            return UiTools.Localize(55016, Global.gApp.gSystemMgr.gChallengeMgr.GetUnlockPassIndex());
        }

        public int GetUnlockPassIndex()
        {
            return (int) DYUnlockSystemUtils.GetUnlockConditionValue(501);
        }

        public ChallengeChapterInfo GetChapter(int chapterId)
        {
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                if (chapterInfo.GetChapterId() == chapterId)
                {
                    return chapterInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns chapters from the start up to and including the first locked one: with A open, B
        /// locked and C locked the result is A and B; with none locked it is every chapter.
        /// </summary>
        public List<ChallengeChapterInfo> GetVisibleChapters()
        {
            List<ChallengeChapterInfo> visibleChapterInfoList = new List<ChallengeChapterInfo>();
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                visibleChapterInfoList.Add(chapterInfo);
                if (chapterInfo.IsLocked())
                {
                    break;
                }
            }
            return visibleChapterInfoList;
        }

        /// <summary>
        /// Linear search; the first chapter that knows the pass id wins, null if none does.
        /// </summary>
        public ChallengePassInfo GetPassByPassId(int passId)
        {
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                ChallengePassInfo passInfo = chapterInfo.GetPassByPassId(passId);
                if (passInfo != null)
                {
                    return passInfo;
                }
            }

            return null;
        }

        public int GetPassedCount()
        {
            int totalPassCount = 0;
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                totalPassCount += chapterInfo.GetPassedCount();
            }
            return totalPassCount;
        }

        /// <summary>
        /// After a challenge win it returns that chapter's index once and clears the marker; a
        /// marker naming no known chapter is just cleared. Otherwise it counts the leading done
        /// chapters and returns the index of the last of them: done, done, not done counts 2 and
        /// returns 1; no done chapter returns 0.
        /// </summary>
        public int GetFirstShowChapterOffset()
        {
            int index = 0;

            if (m_LastFightChapterId > 0)
            {
                foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
                {
                    if (chapterInfo.GetChapterId() == m_LastFightChapterId)
                    {
                        m_LastFightChapterId = 0;
                        return index;
                    }
                    index++;
                }
                
                m_LastFightChapterId = 0;
                index = 0;
            }
            
            index = 0;
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                if (!chapterInfo.IsDone())
                {
                    break;
                }

                index++;
            }

            return UnityEngine.Mathf.Max(0, index - 1);
        }

        private int GetNoticeCount()
        {
            if (IsSystemUnlock())
            {
                return GetRewardNoticeCount();
            }
            return 0;
        }

        /// <summary>
        /// Sum over all chapters; GetNoticeCount reports it only while the system is unlocked.
        /// </summary>
        private int GetRewardNoticeCount()
        {
            int count = 0;
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                count += chapterInfo.GetUncollectedRewardCount();
            }
            return count;
        }
        
        /// <summary>
        /// Flags only the first chapter whose unlock pass equals the current main pass id, adds it
        /// to NewChapter so the flag survives a reload, and saves.
        /// </summary>
        private void OnMainPassWin()
        {
            int mainPassId = Global.gApp.gSystemMgr.gPassMgr.GetMainPassId();
            foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
            {
                if (chapterInfo.GetUnlockPassId() == mainPassId)
                {
                    chapterInfo.MarkNew(true);
                    m_GameData.NewChapter.Add(chapterInfo.GetChapterId());
                    SaveLocalData();
                    // While the system is locked the flag is still stored, but no change is
                    // broadcast.
                    if (IsSystemUnlock())
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ChallengeChange);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Does nothing while the system is locked or when no chapter is recorded as new, so a call
        /// with nothing new neither saves nor broadcasts.
        /// </summary>
        public void ClearChapterNewFlag()
        {
            if (!IsSystemUnlock())
            {
                return;
            }
            
            if (m_GameData.NewChapter.Count > 0)
            {
                foreach (ChallengeChapterInfo chapterInfo in m_ChapterList)
                {
                    if (chapterInfo.IsNew())
                    {
                        chapterInfo.MarkNew(false);
                    }
                }
                m_GameData.NewChapter.Clear();
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ChallengeChange);
            }
        }

        public void OnPassWin(DYPassInfo passInfo)
        {
            DYPassInfoChallenge challengePassInfo = passInfo as DYPassInfoChallenge;
            // Pass infos that are not challenge passes, or whose challenge id is not in the
            // lookup, are ignored.
            if (challengePassInfo != null && m_PassAllDic.TryGetValue(challengePassInfo.GetChallengeId(), out ChallengePassInfo challengePass))
            {
                m_LastFightChapterId = challengePass.GetChapterId();
                // Read before MarkPassed so the next-pass unlock event is queued only on the first
                // clear, not on replays.
                bool wasPassed = challengePass.IsPassed();
                challengePass.MarkPassed();
                ChallengePassInfo nextPass = challengePass.GetNextPass();
                if (nextPass != null && !wasPassed)
                {
                    // Takes delayed event 2, adds the next pass id to it and pushes it back to the
                    // queue.
                    Global.gApp.gDelayEvent.GetEvent(2, out ChallengePassUnlockEvent unlockEvent);
                    unlockEvent?.AddUnlockPassId(nextPass.GetId());
                    Global.gApp.gDelayEvent.PushEvent(unlockEvent);
                }
                SaveLocalData();

                // Adds 1 to the challenge-pass total filter on every win, replays included.
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.CHALLENGE_PASS_TOTAL, 1, 0,0, 0,0));
            }
        }

        /// <summary>
        /// Marks the reward collected, saves, and broadcasts so red tips and views refresh.
        /// </summary>
        public void OnPassRewardCollected(ChallengePassInfo mPassInfo)
        {
            mPassInfo.MarkRewardCollected();
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ChallengeChange);
        }
    }
}
