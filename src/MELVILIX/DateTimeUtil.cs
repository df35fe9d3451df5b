using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace MELVILIX
{
    /// <summary>
    /// Times are kept as Unix milliseconds (double). Days reset at local midnight unless a reset
    /// hour is given. The web time comes from the server's get_st and is checked against the
    /// device clock.
    /// </summary>
    public static class DateTimeUtil
    {
        public const int m_Sec_Mills = 1000;
        public const int m_Minute_Secs = 60;
        public const double m_Minute_Mills = 60d * 1000d;
        public const double m_Hour_Mills = 60d * m_Minute_Mills;
        public const double Day_Mills = 24d * m_Hour_Mills;

        /// <summary>
        /// A device clock more than this far from the web time counts as changed.
        /// </summary>
        public const double MaxWebTimeDiff_Mills = 5d * m_Minute_Mills;

        private static double m_WebMills = -1;
        private static float m_WebRealTime = 0;

        public static double GetMills(DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// date is year, month, day and optionally hour, minute, second, in local time.
        /// </summary>
        public static double GetMills(int[] date)
        {
            return GetMills(GetDate(date));
        }

        public static double GetUtcMills()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// The local time of mills.
        /// </summary>
        public static DateTime GetDate(double mills)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds((long)mills).LocalDateTime;
        }

        private static DateTime GetDate(int[] date)
        {
            int year = date.Length > 0 ? date[0] : 1970;
            int month = date.Length > 1 ? date[1] : 1;
            int day = date.Length > 2 ? date[2] : 1;
            int hour = date.Length > 3 ? date[3] : 0;
            int minute = date.Length > 4 ? date[4] : 0;
            int second = date.Length > 5 ? date[5] : 0;
            return new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local);
        }

        /// <summary>
        /// True once the local time has reached date (year, month, day, [hour, minute, second]).
        /// </summary>
        public static bool CheckLocalTimeByDate(int[] date)
        {
            return GetMills(DateTime.Now) >= GetMills(date);
        }

        /// <summary>
        /// The last second (23:59:59) of the local day of mills.
        /// </summary>
        public static DateTime GetDateDayOver(double mills)
        {
            DateTime date = GetDate(mills).Date;
            return date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// The next full hour after dateTime, in Unix milliseconds.
        /// </summary>
        public static double GetClockMills(DateTime dateTime)
        {
            DateTime hour = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, 0, 0, dateTime.Kind);
            return GetMills(hour.AddHours(1));
        }

        /// <summary>
        /// Calendar days from last to now: yesterday 23:00 to today 01:00 is 1.
        /// </summary>
        public static int SubDays(DateTime now, DateTime last)
        {
            return (now.Date - last.Date).Days;
        }

        public static int SubDays(double nowMills, double lastMills)
        {
            return SubDays(GetDate(nowMills), GetDate(lastMills));
        }

        /// <summary>
        /// How many daily resets (at resetHour local time) lie between startMills and endMills;
        /// negative when endMills comes first.
        /// </summary>
        public static int GetNumDayReset(double startMills, double endMills, int resetHour = 0)
        {
            DateTime start = GetDate(startMills).AddHours(-resetHour).Date;
            DateTime end = GetDate(endMills).AddHours(-resetHour).Date;
            return (end - start).Days;
        }

        /// <summary>
        /// mills split into days, hours, minutes and seconds; a negative time gives zeros.
        /// </summary>
        public static void GetTimeOut(double mills, out int day, out int hour, out int min, out int secs)
        {
            long totalSecs = mills > 0 ? (long)(mills / m_Sec_Mills) : 0;
            day = (int)(totalSecs / 86400);
            hour = (int)(totalSecs % 86400 / 3600);
            min = (int)(totalSecs % 3600 / 60);
            secs = (int)(totalSecs % 60);
        }

        /// <summary>
        /// [days, hours, minutes, seconds] of mills.
        /// </summary>
        public static int[] GetTimeString(double mills)
        {
            GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            return new int[] { day, hour, min, secs };
        }

        /// <summary>
        /// [hours, minutes, seconds] of mills, the days counted into the hours.
        /// </summary>
        public static int[] GetTimeString2(double mills)
        {
            GetTimeOut(mills, out int day, out int hour, out int min, out int secs);
            return new int[] { day * 24 + hour, min, secs };
        }

        private static string GetWebUnixTimeUrl()
        {
            return MainApp.MainUtils.IsDebugOpen() ? DYServerUrl.WebUnixTimeUrlQA : DYServerUrl.WebUnixTimeUrlRelease;
        }

        /// <summary>
        /// Asks the server for the time (get_st answers {"code":0,"data":{"st":unix seconds}}) and
        /// keeps it. callBack runs when the request is over, whether it worked or not.
        /// </summary>
        public static IEnumerator GetWebUnixTimeAsyn(Action callBack)
        {
            using (UnityWebRequest webRequest = new UnityWebRequest(GetWebUnixTimeUrl(), "GET"))
            {
                webRequest.downloadHandler = new DownloadHandlerBuffer();
                webRequest.timeout = 5;
                yield return webRequest.SendWebRequest();
                if (webRequest.result == UnityWebRequest.Result.Success)
                {
                    try
                    {
                        WebUnixTimeResp resp = LitJson.JsonMapper.ToObject<WebUnixTimeResp>(webRequest.downloadHandler.text);
                        if (resp != null && resp.code == 0 && resp.data != null && resp.data.st > 0)
                        {
                            m_WebMills = resp.data.st * (double)m_Sec_Mills;
                            m_WebRealTime = Time.realtimeSinceStartup;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("GetWebUnixTime " + e.Message);
                    }
                }
                else
                {
                    Debug.Log("GetWebUnixTime failed " + webRequest.error);
                }
            }
            callBack?.Invoke();
        }

        /// <summary>
        /// CHANGE_TIME when the device clock is more than MaxWebTimeDiff_Mills away from the web
        /// time (moved on by the time since it came), NO_NET when there is no web time.
        /// </summary>
        public static int CheckWebTime()
        {
            if (m_WebMills < 0)
            {
                return CheckNetTypeConstVal.NO_NET;
            }
            double webNow = m_WebMills + (Time.realtimeSinceStartup - m_WebRealTime) * (double)m_Sec_Mills;
            if (Math.Abs(GetUtcMills() - webNow) > MaxWebTimeDiff_Mills)
            {
                return CheckNetTypeConstVal.CHANGE_TIME;
            }
            return CheckNetTypeConstVal.NORMAL;
        }

        public class WebUnixTimeResp
        {
            public int code;
            public string msg;
            public WebUnixTimeData data;
        }

        public class WebUnixTimeData
        {
            public long st;
        }
    }
}
