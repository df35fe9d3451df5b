/*
 * Defines two pass variants over DYPassInfo. The challenge pass reports wins to the challenge
 * manager, returns to the challenge screen on exit, and scales its pass view range by the hero's
 * view-range buff. The shock pass snapshots the tower PvP rank at construction and again on win or
 * loss, then returns to tower PvP on exit.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYPassInfoChallenge : DYPassInfo
    {
        private readonly ChallengePassInfo _mPassInfo;
        public DYPassInfoChallenge(int passId, ChallengePassInfo mPassInfo) : base(passId)
        {
            _mPassInfo = mPassInfo;
        }

        public override void OnPassWin()
        {
            Global.gApp.gSystemMgr.gChallengeMgr.OnPassWin(this);
        }

        public override void OnExit()
        {
            Global.gApp.gDelayEvent.PushEvent(new GoToChallengeEvent());
        }

        public override float GetAtkRangeMin()
        {
            // Example: a view range of 10 with a fog offset of 2 gives a minimum attack range of
            // 8.
            return GetViewRange()  - PribeLorConstVal.ChallengeFogOffset;
        }

        public override string GetPassName()
        {
            return _mPassInfo.GetChapterName();
        }

        public int GetChallengeId()
        {
            return _mPassInfo.GetId();
        }

        public float GetViewRange()
        {
            // Example: a base range of 8 with a buff value of 0.25 gives 8 × 1.25 = 10; a buff of
            // 0 leaves the base range unchanged.
            return _mPassInfo.GetViewRange()
                   * (1f + Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.
                         GetBuffVal(DYBuffType.DarkModeViewRangeInc));
        }
    }

    public class DYPassInfoShock : DYPassInfo
    {
        private DataMgr.DYTowerPvpSeasonMgr m_TowerPvpSeasonMgr;
        public int StartPlayerRank;
        public int EndPlayerRank;

        public DYPassInfoShock(int passId) : base(passId)
        {
            m_TowerPvpSeasonMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            StartPlayerRank = m_TowerPvpSeasonMgr.GetRankNotMax();
        }

        public override void OnPassWin()
        {
            EndPlayerRank = m_TowerPvpSeasonMgr.GetRankNotMax();
        }

        public override void OnPassLose()
        {
            EndPlayerRank = m_TowerPvpSeasonMgr.GetRankNotMax();
        }

        public override void OnExit()
        {
            // Unlike the challenge variant, this runs the base exit handling before queueing the
            // return event.
            base.OnExit();
            Global.gApp.gDelayEvent.PushEvent(new GoToTowerPvpEvent());
        }

        public bool IsRankUp()
        {
            // A smaller rank number counts as higher, so a drop in the number is a rank-up; equal
            // ranks give false.
            return EndPlayerRank < StartPlayerRank;
        }
    }
}
