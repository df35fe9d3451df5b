using System.Linq;
using MELVILIX;
using MELVILIX.DataMgr;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    /// <summary>The seven-day quests and the lucky turntable event with its quest list, opened from the main panel.</summary>
    public class EventTests
    {
        const int Gold = 7001, Diamond = 7002, Ticket = 9201;
        const int LoginQuest = 101, EnterStageQuest = 102, ClearStageQuest = 103;

        static DYSevenQuestMgr SevenDays => Global.gApp.gSystemMgr.gSevenQuestMgr;
        static DYActivityTurntableMgr Turntable => Global.gApp.gSystemMgr.gTurntableMgr;

        static SevenDailyQuestsUI_task QuestRow(int questId) =>
            UnityEngine.Object.FindObjectsOfType<SevenDailyQuestsUI_task>()
                .Single(t => t.gameObject.activeInHierarchy && t.QuestsItem?.id == questId);

        static int RewardsShown(string content) => Start.Boot.Find("LuckTurntableUI(Clone)/" + content)?.transform.childCount ?? 0;

        [Fact]
        public void TheDayOneQuestsOfTheFirstStartAreClaimedAndTheirPointsOpenTheFirstChest()
        {
            string dir = GameRun.NewDataDir();
            double diamonds, gold;
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                GameRun.Click("NMainUi(Clone)/m_SevenDay");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("SevenDailyQuestsUI(Clone)"), 5));

                // The first start logged in and entered the first stage: both day-1 quests wait to
                // be claimed; the stage is not cleared yet, so that one offers its way there.
                Assert.Equal(SevenQuestState.Finished, SevenDays.GetQuestItemState(LoginQuest));
                Assert.Equal(SevenQuestState.Finished, SevenDays.GetQuestItemState(EnterStageQuest));
                Assert.True(QuestRow(ClearStageQuest).btn_go.gameObject.activeSelf);
                Assert.Equal("0/1", QuestRow(ClearStageQuest).txt_Num.text.text);
                Assert.Equal("0", GameRun.TextAt("SevenDailyQuestsUI(Clone)/m_txt_curValue"));

                // A chest not reached yet only shows what it holds.
                var chest = Global.gApp.gGameData.SevenDayQuestsRewards.items[0];
                double gold0 = Items.GetItemCount(Gold);
                GameRun.Click("SevenDailyQuestsUI(Clone)/m_Box1");
                Assert.True(GameRun.PanelOpen("SevenDailyQuestsUI(Clone)/m_rewardTips"));
                Assert.Equal(gold0, Items.GetItemCount(Gold));
                GameRun.Click("SevenDailyQuestsUI(Clone)/m_btn_touchMask");

                // Claiming the login quest: its diamonds and its activity points come, the row
                // shows it collected.
                var login = Global.gApp.gGameData.SevenDayQuests.Get(LoginQuest);
                double diamonds0 = Items.GetItemCount(Diamond);
                Assert.True(ClickDispatcher.Click(QuestRow(LoginQuest).btn_collect.gameObject));
                Assert.Equal(diamonds0 + login.rewards[1], Items.GetItemCount(Diamond));
                Assert.Equal(SevenQuestState.Get, SevenDays.GetQuestItemState(LoginQuest));
                Assert.Equal(login.active, SevenDays.GetLocalData().ActiveValue);
                Assert.Equal(login.active.ToString(), GameRun.TextAt("SevenDailyQuestsUI(Clone)/m_txt_curValue"));
                Assert.False(QuestRow(LoginQuest).btn_collect.gameObject.activeSelf);
                Assert.True(QuestRow(LoginQuest).completed.gameObject.activeSelf);
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("CommonGetItemUI(Clone)"), 5));

                // The points reach the first chest: it glows, and a click opens it.
                Assert.Equal(chest.target, login.active);
                Assert.True(GameRun.PanelOpen("SevenDailyQuestsUI(Clone)/m_light_collect1"));
                GameRun.Click("SevenDailyQuestsUI(Clone)/m_Box1");
                Assert.Equal(gold0 + chest.rewards[1], Items.GetItemCount(Gold));
                Assert.True(GameRun.PanelOpen("SevenDailyQuestsUI(Clone)/m_box_collected1"));
                Assert.False(SevenDays.IsCanActiveReward(chest.id));

                diamonds = Items.GetItemCount(Diamond);
                gold = Items.GetItemCount(Gold);
                game.Run(0.2); // the managers write their saves on the next frames
            }

            // Saved: the next start reads the claimed quest, the points and the opened chest back.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(SevenQuestState.Get, SevenDays.GetQuestItemState(LoginQuest));
                Assert.Equal(SevenQuestState.Finished, SevenDays.GetQuestItemState(EnterStageQuest));
                Assert.Equal(20, SevenDays.GetLocalData().ActiveValue);
                Assert.Contains(1, SevenDays.GetLocalData().ActiveRewards);
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                Assert.Equal(gold, Items.GetItemCount(Gold));
            }
        }

        [Fact]
        public void AfterTheSixthDayQuestsStopButFinishedOnesAreClaimedUntilTheEventCloses()
        {
            string dir = GameRun.PlayedOnce();
            // The event began seven days ago: its saved start is moved back a week.
            using (var game = GameRun.OpenMainPanel(dir))
            {
                SevenDays.GetLocalData().StartTime = DateTimeUtil.GetMills(System.DateTime.Now.AddDays(-7));
                SevenDays.SaveLocalData();
                game.Run(0.2);
            }

            using (var game = new GameRun(dir))
            {
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("NMainUi(Clone)") && GameRun.PanelOpen("CommonUI(Clone)"), 30));
                // Quest progress ended with the sixth day; the entry stays for the two claiming days.
                Assert.True(SevenDays.SystemTaskIsEnd());
                Assert.True(SevenDays.SystemIsOpen());
                Assert.Equal("Ended", GameRun.TextAt("NMainUi(Clone)/m_SevenDayTime"));
                Assert.True(GameRun.PanelOpen("NMainUi(Clone)/m_time7Node"));
                GameRun.Click("NMainUi(Clone)/m_SevenDay");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("SevenDailyQuestsUI(Clone)"), 5));
                Assert.Equal(Global.gApp.gGameData.GetTipsInCurLanguage(8004), GameRun.TextAt("SevenDailyQuestsUI(Clone)/m_txt_tips"));

                // Day 1's tab: the stage never cleared is closed, the login quest is still paid.
                GameRun.Click("SevenDailyQuestsUI(Clone)/m_Day1");
                Assert.True(QuestRow(ClearStageQuest).img_closed.gameObject.activeSelf);
                Assert.False(QuestRow(ClearStageQuest).btn_go.gameObject.activeSelf);
                double diamonds0 = Items.GetItemCount(Diamond);
                Assert.True(ClickDispatcher.Click(QuestRow(LoginQuest).btn_collect.gameObject));
                Assert.Equal(diamonds0 + Global.gApp.gGameData.SevenDayQuests.Get(LoginQuest).rewards[1], Items.GetItemCount(Diamond));
            }
        }

        [Fact]
        public void TheTurntableQuestsGiveATicketAndTheWheelSpinsOnceForIt()
        {
            string dir = GameRun.NewDataDir();
            using (var game = GameRun.BootToMainPanel(dir))
            {
                GameRun.Click("SignInUI(Clone)/m_CloseBtn");
                GameRun.Click("NMainUi(Clone)/m_Turntable");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("LuckTurntableUI(Clone)"), 5));
                Assert.True(Turntable.CheckOpen(out var evt));
                var cycle = Global.gApp.gGameData.Event_TurntableCycle.Get(evt.paramID[0]);
                Assert.Equal(Ticket, cycle.Consumeitme[0]);

                // No ticket: the wheel refuses and says why.
                Assert.Equal(0, Items.GetItemCount(Ticket));
                GameRun.Click("LuckTurntableUI(Clone)/m_Onelottery");
                Assert.Equal(0, Turntable.GetCountSum());
                Assert.True(game.RunUntil(() => Start.Boot.Screen().Contains("Not enough turntable tickets"), 5));

                // The event's quest list, opened from the wheel: the login of the event's first
                // day is done; its ticket is claimed and the chain moves on to the next login.
                Assert.True(GameRun.PanelOpen("LuckTurntableUI(Clone)/m_taskRed"));
                GameRun.Click("LuckTurntableUI(Clone)/m_btnTask");
                Assert.True(game.RunUntil(() => GameRun.PanelOpen("QuestChangeUI(Clone)"), 5));
                var row = UnityEngine.Object.FindObjectsOfType<QuestChangeUI_task>()
                    .Single(t => t.gameObject.activeInHierarchy && t.Title.text.text == "Log in on 1 day(s)");
                Assert.True(row.btn_collect.gameObject.activeSelf);
                Assert.True(ClickDispatcher.Click(row.btn_collect.gameObject));
                Assert.Equal(cycle.Consumeitme[1], Items.GetItemCount(Ticket));
                Assert.Equal("Log in on 2 day(s)", row.Title.text.text);
                Assert.Equal("1/2", row.txt_Num.text.text);
                Assert.False(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed());
                GameRun.Click("QuestChangeUI(Clone)/m_close");
                Assert.True(game.RunUntil(() => !GameRun.PanelOpen("QuestChangeUI(Clone)"), 5));

                // One spin: the ticket goes, one prize is drawn and granted, and the wheel stops
                // on the reward panel.
                Assert.Equal(cycle.Consumeitme[1].ToString(), GameRun.TextAt("LuckTurntableUI(Clone)/m_value"));
                double gold0 = Items.GetItemCount(Gold), diamonds0 = Items.GetItemCount(Diamond);
                GameRun.Click("LuckTurntableUI(Clone)/m_Onelottery");
                Assert.Equal(0, Items.GetItemCount(Ticket));
                Assert.Equal(1, Turntable.GetCountSum());
                // A drawn jackpot would hand out the rest of the pool at once; every prize counted
                // is granted either way.
                double gold = gold0, diamonds = diamonds0;
                foreach (var prize in Turntable.InvalidTurntableItemItems)
                {
                    double won = Turntable.GetCount(prize.id) * DYDropMgr.DropGoldCount(prize.Reward[0], prize.Reward[1]);
                    if (prize.Reward[0] == Gold) gold += won;
                    if (prize.Reward[0] == Diamond) diamonds += won;
                }
                Assert.Equal(gold, Items.GetItemCount(Gold));
                Assert.Equal(diamonds, Items.GetItemCount(Diamond));
                // When the wheel stops, the drawn prize is laid out on the reward panel.
                Assert.True(game.RunUntil(() => RewardsShown("m_commonRewards/m_commonContent") + RewardsShown("m_winBig/m_winContent") == 1, 10));
                game.Run(0.2);
            }

            // Saved: the claimed quest, the spin and the prize counts are read back on the next start.
            using (var again = new GameRun(dir))
            {
                Assert.True(again.RunUntil(() => GameRun.PanelOpen("CommonUI(Clone)")));
                Assert.Equal(1, Turntable.GetCountSum());
                Assert.Equal(0, Items.GetItemCount(Ticket));
                var login = Global.gApp.gGameData.Event_QuestList.Get(1);
                Assert.Equal(2, Global.gApp.gSystemMgr.gActivityQuestMgr.GetQuestState(login));
            }
        }
    }
}
