/*
 * Tracks the player's stamina: it reads limits, costs and the regeneration period from the general
 * config, keeps the current amount and next-refresh timestamp in m_GameData, and regenerates
 * through a timer with id 20010 on the shared time-fresh manager. The timer runs only while
 * stamina is below PhysicalPowerLimit: spending restarts it through TimeRefresh, and reaching the
 * limit removes it and resets the stored time to -1. Stamina can also be bought with diamonds or
 * ads, and the item factory reaches it through the IItemFactoryStrategy members at the end.
 * InitDataImp must load the config before InitData relies on the period.
 */
using System;
using UnityEngine;
using MELVILIX.DataMgr;

namespace MELVILIX.DataMgr
{
    public class DYPhysicalPowerMgr : DYBaseDataMgr<DYPhysicalPowerDTO>, IItemFactoryStrategy
    {
        public int PhysicalPowerLimit;
        private int m_InitialPhysicalPower = 0;
        /// <summary>
        /// Regeneration period in milliseconds; the config gives seconds, multiplied by 1000 on
        /// load.
        /// </summary>
        private double m_RefreshTimeDt = 0;
        private int m_PhysicalPowerCount = 0;
        public int EnterMainPassPhysicalPower;
        public int EnterChallengePassPhysicalPower;
        public int CanDiamondBuyCount;
        public int DiamondBuyPhysicalPowerCount;
        /// <summary>
        /// Diamond price for the first, second and third-or-later purchase, filled from config
        /// entries at index 2 onward.
        /// </summary>
        public int[] DiamondBuyPhysicalPowerPrice;
        public int CanAdBuyCount;
        public int AdBuyBuyPhysicalPowerCount;

        public override void LoadLocalData()
        {
            LoadFileImp("physicalPower");
        }

        public override void InitDataImp()
        {
            LoadGeneralConfig();
            InitData();
        }

        private void LoadGeneralConfig()
        {
            m_InitialPhysicalPower = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PHYSICALPOWER).contents[0]);
            PhysicalPowerLimit = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PHYSICALPOWER).contents[1]);
            EnterMainPassPhysicalPower = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.ENTERPASSPHYSICALPOWER).contents[0]);
            EnterChallengePassPhysicalPower = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.ENTERPASSPHYSICALPOWER).contents[1]);
            m_RefreshTimeDt = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PHYSICALPOWERDTANDPHYSICALPOWERCOUNT).contents[0])*1000;
            m_PhysicalPowerCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.PHYSICALPOWERDTANDPHYSICALPOWERCOUNT).contents[1]);
            CanDiamondBuyCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DIAMONDBUYPHYSICALPOWER).contents[0]);
            DiamondBuyPhysicalPowerCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DIAMONDBUYPHYSICALPOWER).contents[1]);
            DiamondBuyPhysicalPowerPrice = new int[3];
            var j = 0;
            for (var i = 2; i < Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DIAMONDBUYPHYSICALPOWER).contents.Length; i++)
            {
                var diamondBuyPhysicalPowerPrice = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.DIAMONDBUYPHYSICALPOWER).contents[i]);
                DiamondBuyPhysicalPowerPrice[j] = diamondBuyPhysicalPowerPrice;
                j++;
            }
            CanAdBuyCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.ADBUYPHYSICALPOWER).contents[0]);
            AdBuyBuyPhysicalPowerCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.ADBUYPHYSICALPOWER).contents[1]);
        }

        private void InitData()
        {
            // Unregistering before registering avoids stacking a second DayFresh handler when init
            // runs again.
            Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
            Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);
            // On the very first login stamina is set to the initial amount and no timer is
            // started; otherwise the countdown resumes from the saved refresh time, with a delay
            // that is negative if that time has already passed.
            if (!InitOnce())
            {//非第一次登陆
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20010, TimeRefreshAndAddPhysicalPower);
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20010, (m_GameData.GetTime()) - DateTimeUtil.GetMills(DateTime.Now), TimeRefreshAndAddPhysicalPower); //设置定时器
            }
        }

        private bool InitOnce()
        {
            if (m_GameData.IsInitOnce())
            {
                m_GameData.SetPhysicalPower(m_InitialPhysicalPower);
                SaveLocalData();
                return true;
            }
            return false;
        }

        private void DayFresh()
        {
            m_GameData.DayFreshData();
            SaveLocalData();
        }

        private void UnRegisterTimeFresh()
        {
            Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20010, TimeRefreshAndAddPhysicalPower);
            m_GameData.SetTime(-1);
        }

        private void TimeRefreshAndAddPhysicalPower(int timeRefreshActiveTypeConstVal)
        {
            // Only timer id 20010 is handled; other ids return at once.
            if (timeRefreshActiveTypeConstVal != 20010)
            {
                return;
            }
            // Nothing is granted at or above the limit, and no new timer is scheduled.
            if(!NotPhysicalPowerLimit(m_GameData.GetNowPhysicalPower()))
            {
                return;
            }
            // A stored time of zero or less means no countdown is pending, such as after
            // UnRegisterTimeFresh set -1, so this starts a fresh full period instead of granting
            // stamina.
            if (m_GameData.GetTime() <= 0)
            {
                m_GameData.SetTime(DateTimeUtil.GetMills(DateTime.Now) + m_RefreshTimeDt);
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20010,(m_GameData.GetTime()) - DateTimeUtil.GetMills(DateTime.Now), TimeRefreshAndAddPhysicalPower); //设置定时器
                SaveLocalData();
                return;
            }
            // dt is how many milliseconds have passed since the scheduled refresh time.
            var dt = DateTimeUtil.GetMills(DateTime.Now) - m_GameData.GetTime();
            if (dt >= m_RefreshTimeDt)
            {
                // Example: period 300000, dt 650000 gives multiple 3, so 3 steps are granted and
                // the 250000 left of the current period becomes the next wait.
                var multiple = EZMath.IDDoubleToInt(Math.Floor(dt/m_RefreshTimeDt)) + 1;
                multiple = multiple == 0 ? 1 : multiple;
                var physicalPower = multiple * m_PhysicalPowerCount;
                // If the grant would reach or pass the limit, only the gap to the limit is added
                // and no further timer is set, since AddPhysicalPower then stops regeneration.
                if(!NotPhysicalPowerLimit(m_GameData.GetNowPhysicalPower() + physicalPower))
                {
                    AddPhysicalPower(PhysicalPowerLimit - m_GameData.GetNowPhysicalPower());
                }
                else
                {
                    AddPhysicalPower(physicalPower);
                    // The remainder of dt within one period shortens the next wait, so time
                    // already elapsed toward the next step is kept.
                    var lastDt = dt%m_RefreshTimeDt;
                    TimeRefresh(m_RefreshTimeDt - lastDt);
                }
            }
            else
            {
                // Less than one period late: grant one step and schedule the rest of the period.
                if (!NotPhysicalPowerLimit(m_GameData.GetNowPhysicalPower() + m_PhysicalPowerCount))
                {
                    AddPhysicalPower(PhysicalPowerLimit - m_GameData.GetNowPhysicalPower());
                }
                else
                {
                    AddPhysicalPower(m_PhysicalPowerCount);
                    TimeRefresh(m_RefreshTimeDt - dt);
                }
            }
            SaveLocalData();
        }

        private void TimeRefresh(double dt)
        {
            // A timer is registered only when none has time left, so this call does not restart or
            // shorten a running countdown.
            if (Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20010) < 0)
            {
                m_GameData.SetTime(DateTimeUtil.GetMills(DateTime.Now) + dt);
                SaveLocalData();
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20010, dt, TimeRefreshAndAddPhysicalPower); //设置定时器
            }
        }

        /// <summary>
        /// Type 1 always succeeds and increments the ad purchase count; type 2 succeeds only if the
        /// item factory deducts the current diamond price, and then increments the diamond purchase
        /// count. Any other type, or a failed deduction, returns null and grants nothing.
        /// </summary>
        public DYItemDTO AddPhysicalPower(int physicalPower, int buyPhysicalPowerType)
        {
            var canSure = false;
            switch (buyPhysicalPowerType)
            {
                case 1:
                    canSure = true;
                    m_GameData.AddAdBuyCount();
                    break;
                case 2:
                    var itemDto = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.Diamond, GetDiamondBuyPhysicalPowerPrice(), 51);
                    canSure = Global.gApp.gGameItemFactory.ReduceItem(itemDto);
                    if (canSure)
                    {
                        m_GameData.AddDiamondBuyCount();
                    }
                    break;
            }
            if (canSure)
            {
                return AddPhysicalPower(physicalPower);
            }
            return null;
        }

        /// <summary>
        /// The sum is not clamped, so purchases can lift stamina above PhysicalPowerLimit; once at
        /// or above it, the regeneration timer is removed. Listeners get the new total through
        /// EnergyChanged, and the returned DTO carries the amount added.
        /// </summary>
        private DYItemDTO AddPhysicalPower(int physicalPower)
        {
            m_GameData.SetPhysicalPower(m_GameData.GetNowPhysicalPower() + physicalPower);
            if (!NotPhysicalPowerLimit(m_GameData.GetNowPhysicalPower()))
            {//达到体力上限 停止计时
                UnRegisterTimeFresh();
            }
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.EnergyChanged, DYSpecialItemIdConstVal.Energy, (double)m_GameData.GetNowPhysicalPower());
            SaveLocalData();
            return DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.Energy, physicalPower, 51);
        }

        /// <summary>
        /// Fails without changing anything when stamina is short. After a successful spend that
        /// leaves stamina below the limit, TimeRefresh starts a full-period countdown unless one is
        /// already running.
        /// </summary>
        public bool ReducePhysicalPower(int physicalPower)
        {
            if (HasReducePhysicalPower(physicalPower))
            {//还有剩余体力
                m_GameData.SetPhysicalPower(m_GameData.GetNowPhysicalPower() - physicalPower);
                if (NotPhysicalPowerLimit(m_GameData.GetNowPhysicalPower()))
                {//扣除体力后达未到体力上限
                    TimeRefresh(m_RefreshTimeDt);
                }
                SaveLocalData();
                return true;
            }
            return false;
        }

        public bool HasReducePhysicalPower(int physicalPower)
        {
            return m_GameData.GetNowPhysicalPower() >= physicalPower;
        }

        /// <summary>
        /// Only checks whether the current diamond price can be paid; nothing is deducted here.
        /// </summary>
        public bool ReduceDiamond()
        {
            var itemDto = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.Diamond, GetDiamondBuyPhysicalPowerPrice(), 51);
            return Global.gApp.gGameItemFactory.CanReduceItem(itemDto);
        }

        public int GetDiamondBuyPhysicalPowerPrice()
        {
            // Purchase counts 0, 1 and 2 use their own slot, and any higher count keeps using slot
            // 2; e.g. a count of 5 reads index 2.
            var index = m_GameData.GetDiamondBuyCount() > 2 ? 2 : m_GameData.GetDiamondBuyCount();
            return DiamondBuyPhysicalPowerPrice[index];
        }

        private bool NotPhysicalPowerLimit(int nowPhysicalPower)
        {
            return nowPhysicalPower < PhysicalPowerLimit;
        }

        public bool NotDiamondBuyLimit()
        {
            return m_GameData.GetDiamondBuyCount() < CanDiamondBuyCount;
        }

        public bool NotAdButLimit()
        {
            return m_GameData.GetAdBuyCount() < CanAdBuyCount;
        }

        public string GetCanAdBuyCountTips()
        {
            // Both tips use text 1209 with the number of purchases still allowed, e.g. a limit of
            // 3 with 1 used shows 2.
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1209), CanAdBuyCount - m_GameData.GetAdBuyCount());
        }

        public string GetCanDiamondBuyCountTips()
        {
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1209), CanDiamondBuyCount - m_GameData.GetDiamondBuyCount());
        }

        public bool IsShowCd()
        {
            if (!NotPhysicalPowerLimit(m_GameData.GetNowPhysicalPower()))
            {
                return false;
            }
            // A countdown is shown only below the limit and while the timer still has positive
            // time left.
            if (Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20010) > 0)
            {
                return true;
            }
            return false;
        }

        public string GetCd()
        {
            // Negative remaining time, as when no countdown is pending, is shown as zero.
            var dt = Math.Max(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(20010), 0);
            return Global.gApp.gGameData.GetTimeLongInCurLanguageHourOrMinuteSecs(dt);
        }

        public double GetItemCount(int itemId)
        {
            // itemId is ignored; this strategy always reports the current stamina.
            return m_GameData.GetNowPhysicalPower();
        }

        public bool AddItem(DYItemDTO itemDTO)
        {
            // The item amount is truncated to int, and adding always reports success.
            AddPhysicalPower((int) itemDTO.num);
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            return ReducePhysicalPower((int) itemDTO.num);
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            return HasReducePhysicalPower((int) itemDTO.num);
        }
    }
}
