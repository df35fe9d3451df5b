/*
 * Checks the main panel's daily systems: sign-in, daily quests, buying energy, and carrying an
 * unclaimed sign-in day over to the next login. Each test boots with GameRun, reads an item count,
 * clicks objects by their path, and compares against the count plus the config amount named in its
 * comment. The battle-time quest needs a played pass, so that test wins the first pass with
 * ChallengeTests.LeaveTheFirstPassWon. The last test moves the saved login time back a day and
 * reopens the same data folder.
 */
using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main panel: a second start on a data folder whose first start entered the battle.</summary>
    public class MainPanelTests
    {
        [Fact]
        public void TheSignInPopupGivesTodaysRewardOnceADay()
        {
            // The boot leaves the sign-in popup open, which this test uses directly.
            using var game = GameRun.BootToMainPanel();
            var items = Global.gApp.gGameItemFactory;
            var signIn = Global.gApp.gSystemMgr.gSignInMgr;
            double gold = items.GetItemCount(7001);
            Assert.Equal("100", GameRun.TextAt("SignInUI(Clone)/m_Rewards/day1/img_numBG/num"));

            GameRun.Click("SignInUI(Clone)/m_btn_collect");
            // A short run lets the reward popup and the collected mark appear.
            game.Run(0.1);
            // Day 1 of DYSignInCfg: 7001 x100 (the first pass scales gold by 1).
            Assert.Equal(gold + 100, items.GetItemCount(7001));
            Assert.True(signIn.CurDayHasSignIn(1));
            Assert.False(signIn.HasRedTips());
            Assert.True(GameRun.PanelOpen("CommonGetItemUI(Clone)"));
            Assert.True(GameRun.PanelOpen("SignInUI(Clone)/m_Rewards/day1/collected"));

            // A second collect on the same day adds nothing and shows a tip instead.
            GameRun.Click("SignInUI(Clone)/m_btn_collect");
            game.Run(0.1);
            Assert.Equal(gold + 100, items.GetItemCount(7001));
            Assert.Equal("Not available yet", GameRun.TextAt("GameTipsUi(Clone)/m_txt_tips"));
        }

        [Fact]
        public void TheQuestPanelClaimsTheLoginQuestTheFirstStartFulfilled()
        {
            using var game = GameRun.BootToMainPanel();
            var items = Global.gApp.gGameItemFactory;
            // The sign-in popup is closed first so the quest icon can be clicked.
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("NMainUi(Clone)/m_quests");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("DailyQuestsUI(Clone)"), 5));
            GameRun.Click("DailyQuestsUI(Clone)/m_Dailies");

            // Claimable rows sort first: quest 1, "log in today" (7001 x100, 20 activity).
            Assert.Equal("Log in today", GameRun.TextAt("DailyQuestsUI(Clone)/m_task(Clone)/m_Title"));
            double gold = items.GetItemCount(7001);
            // The reward is added on the click; the top bar only catches up after the coin
            // animation.
            GameRun.Click("DailyQuestsUI(Clone)/m_task(Clone)/m_btn_collect");
            Assert.Equal(gold + 100, items.GetItemCount(7001));
            Assert.Equal(QuestState.EndGet, Global.gApp.gSystemMgr.gQuestsMgr.GetQuestItemState(1));
            // The coins fly to the top bar, which then shows the new gold.
            Assert.True(game.RunUntil(() => GameRun.TextAt("CommonUI(Clone)/m_Gold/value") == UiTools.FormateMoney(gold + 100), 5));
            Assert.True(game.RunUntil(() => GameRun.TextAt("DailyQuestsUI(Clone)/m_txt_curValue") == "20", 5));
            // The 20-activity box of DYQuestsRewards is now claimable.
            Assert.Equal(QuestState.CanGet, Global.gApp.gSystemMgr.gQuestsMgr.GetQuestBoxState(1));
        }

        [Fact]
        public void EnergyIsBoughtWithDiamondsFromTheTopBar()
        {
            using var game = GameRun.BootToMainPanel();
            var items = Global.gApp.gGameItemFactory;
            var power = Global.gApp.gSystemMgr.gPhysicalPowerMgr;
            GameRun.Click("SignInUI(Clone)/m_CloseBtn");
            GameRun.Click("CommonUI(Clone)/m_Energy");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("GetEnergyUI(Clone)"), 5));
            // The expected energy is the current count plus DiamondBuyPhysicalPowerCount. Both it
            // and the price are read before the click, so they are the figures offered for this
            // purchase.
            double energy = items.GetItemCount(7006) + power.DiamondBuyPhysicalPowerCount;
            double diamonds = items.GetItemCount(7002) - power.GetDiamondBuyPhysicalPowerPrice();

            GameRun.Click("GetEnergyUI(Clone)/m_btn_diaBuy");
            // Energy and diamonds change on the click itself.
            Assert.Equal(energy, items.GetItemCount(7006));
            Assert.Equal(diamonds, items.GetItemCount(7002));
        }

        [Fact]
        public void TheDailyQuestsCountAPassesBattleTimeAndAWeaponLevelUp()
        {
            // A GameRun with no folder, started from scratch, then taken through the first pass.
            using var game = new GameRun();
            ChallengeTests.LeaveTheFirstPassWon(game);
            var quests = Global.gApp.gSystemMgr.gQuestsMgr;
            // Quest 2, one minute of battle, holds the won pass's seconds.
            int seconds = Global.gApp.gSystemMgr.gPassMgr.GetPassPlayTime(DYPassMgr.FirstPass);
            Assert.True(seconds > 0);
            Assert.Equal(seconds, quests.GetLocalData().GetQuestItemCurCount(2));

            // Quest 3 is done by a level-up on the weapon panel.
            game.OpenTab("m_weapon", "WeaponUI(Clone)");
            var weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            // One level-up click is enough to finish quest 3.
            Assert.True(ClickDispatcher.Click(GameRun.WeaponCard(weapon.Id).UpBtn.gameObject));
            Assert.Equal(QuestState.CanGet, quests.GetQuestItemState(3));

            // The combat tab's icon brings the main panel back so its quest icon can be clicked.
            Assert.True(ClickDispatcher.Click(Start.Boot.Find("CommonUI(Clone)/m_combat/icon")));
            GameRun.Click("NMainUi(Clone)/m_quests");
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("DailyQuestsUI(Clone)"), 5));
            GameRun.Click("DailyQuestsUI(Clone)/m_Dailies");
            // Rows are keyed by their title; two active rows with the same title would make
            // ToDictionary throw.
            var rows = Object.FindObjectsOfType<DailyQuestsUI_task>().Where(t => t.gameObject.activeInHierarchy)
                .ToDictionary(t => t.Title.text.text);
            Assert.Equal("0/1", rows["Battle for 1 minute"].txt_Num.text.text);
            Assert.Equal("1/1", rows["Level up a weapon"].txt_Num.text.text);

            // The battle quest's go button starts the next pass (DYJumpPage 10001, the Skip case):
            // the second pass first offers its pre-battle panel, and the quest pop-up is closed.
            Assert.True(ClickDispatcher.Click(rows["Battle for 1 minute"].btn_go.gameObject));
            Assert.True(game.RunUntil(() => GameRun.PanelOpen("PrewarTipsUI(Clone)"), 5));
            // Starting the pass closes the quest pop-up.
            Assert.False(GameRun.PanelOpen("DailyQuestsUI(Clone)"));
        }

        [Fact]
        public void OnTheNextLoginDayTheUnclaimedDayIsMailedAndTheNextDayIsOffered()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                // Day 1 left unclaimed; the player comes back the next calendar day.
                var data = Global.gApp.gSystemMgr.gSignInMgr.GetLocalData();
                // LoginTime is moved back by one day in milliseconds, so the next boot counts a
                // new login day.
                data.LoginTime -= DateTimeUtil.Day_Mills;
                // Saved explicitly before the run is disposed, so the reopened folder holds the
                // moved time.
                Global.gApp.gSystemMgr.gSignInMgr.SaveLocalData();
                game.Run(0.1);
            }

            using var next = GameRun.OpenMainPanel(dir);
            var signIn = Global.gApp.gSystemMgr.gSignInMgr;
            Assert.Equal(2, signIn.GetLoginDay());
            // Day 1 counts as signed in, its reward going to the mailbox instead.
            Assert.True(signIn.CurDayHasSignIn(1));
            // Exactly one attachment: day 1's 100 gold.
            Assert.Contains(Global.gApp.gSystemMgr.gMailMgr.GetAllMails().Values,
                m => m.attachReward.Count == 1 && m.attachReward[0].rewardId == "7001" && m.attachReward[0].rewardNum == 100);

            double gold = Global.gApp.gGameItemFactory.GetItemCount(7001);
            GameRun.Click("SignInUI(Clone)/m_btn_collect");
            // Day 2 of the sign-in table gives 200 gold.
            Assert.Equal(gold + 200, Global.gApp.gGameItemFactory.GetItemCount(7001));
            Assert.True(signIn.CurDayHasSignIn(2));
        }
    }
}
