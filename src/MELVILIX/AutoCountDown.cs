/*
 * Static helpers for a repeating countdown label driven by the global timer manager. The caller
 * keeps the timer id and passes it by ref, with -1 meaning no timer. UpdateCountDownTime creates
 * the timer only once per id and writes the formatted remaining time. RemoveAutoCountDownTimer
 * stops the timer and resets the id to -1.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace MELVILIX
{
    public class AutoCountDown
    {
        public const float PIGGY_BANK_COUNT_DOWN_INTERVAL = 1.0f;//储蓄罐计时器间隔
        public const int PIGGY_BANK_TIMES = 20;//计时总次数
        
        //移除计时器
        public static void RemoveAutoCountDownTimer( ref int timerId)
        {
            // When the app or its timer manager is gone, this returns without resetting timerId.
            if (Global.gApp == null  || Global.gApp.gTimerMgr == null)
            {
                return;
            }
            Global.gApp.gTimerMgr.ZMWave_RemoveTimer(timerId);
            timerId = -1;
        }

        //刷新倒计时时间
        public static void UpdateCountDownTime(Text hhTxt, ref int timerId, float interval, int callTimes, Func<double> getTimeFunc, Func<bool> conditionFunc, Action<float, bool> timerCallbackAction)
        {
            // Because of short-circuiting, conditionFunc runs only when all three delegates are
            // non-null. Any missing delegate, or a false condition, stops and clears the timer.
            if (getTimeFunc == null || timerCallbackAction == null ||conditionFunc==null || conditionFunc() == false)
            {
                RemoveAutoCountDownTimer(ref timerId);
                return;
            }
            
            // Only an id of -1 creates a timer, so repeated calls reuse the same one. With the
            // piggy-bank constants, this would request interval 1.0 and 20 calls.
            if (timerId == -1 && interval > 0 && callTimes > 0 && Global.gApp != null && Global.gApp.gTimerMgr != null)
            {
                timerId = Global.gApp.gTimerMgr.AddTimer(interval, callTimes, timerCallbackAction);
            }
            
            var totalSeconds = getTimeFunc();
            // A negative remaining time leaves the label's previous text unchanged.
            if (totalSeconds < 0)
            {
                return;
            }
            hhTxt.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(totalSeconds);
        }
    }
}
