/*
 * Shows rewarded-video ads and turns each outcome into one bool callback for the caller. WatchAd
 * stores the caller's callback, GameObject and click type in fields. It then either grants a free
 * reward through the month card, shows an SDK video, or simulates success when the SDK is off. SDK
 * events arrive in RewardVideoCallback, which sets m_AdSucess on a reward and schedules
 * TryWatchAdCallBack after close. TryAdWatchCallBack resets the flag, invokes and clears the
 * stored callback, and on success broadcasts quest and filter updates. Only one request is tracked
 * at a time, because a new WatchAd overwrites the fields.
 */
using com.zw.sdk;
using UnityEngine;


namespace MELVILIX.SDK
{
    public class DYAdSDKMgr
    {
        /// <summary>
        /// Click type of the current request, used as the AF event name on success and passed to
        /// the watch log.
        /// </summary>
        DYAdClickType m_CurAdClickType;
        private System.Action<bool> m_ResultAction;
        /// <summary>
        /// True once a reward is earned and not yet delivered. While it is set, a new WatchAd fails
        /// at once, and TryAdWatchCallBack clears it.
        /// </summary>
        private bool m_AdSucess = false;

        /// <summary>
        /// Guards delivery: TryAdWatchCallBack acts only while this is non-null and clears it after
        /// delivering, so a second result for the same request is dropped.
        /// </summary>
        private GameObject m_GameObject;

        public void InitSucess()
        {
            if (DYSDKMgr.UseSDK)
            {
                Global.Log("SDK_  ======DYAdSDKMgr===InitSucess=111=======");
                //广告SDK 初始化
                if (PlayerPrefs.GetInt("maxad", 0) > 0)
                {
                    // A stored maxad value above 0 selects the MAX ad type, and the default of 0
                    // selects ADMOB.
                    CPSSDK_Ads.InitAds(CPSSDK.Instance, CPSAdType.MAX);
                }
                else
                {
                    CPSSDK_Ads.InitAds(CPSSDK.Instance, CPSAdType.ADMOB);
                }

                // The handler is registered once here, and every later ad event for every WatchAd
                // call comes through RewardVideoCallback.
                CPSSDK_Ads.AddRewardVideoHandler(CPSSDK.Instance, RewardVideoCallback);

                Global.Log("SDK_  ======DYAdSDKMgr===InitSucess=222=======");
            }
        }

        public void WatchAd(System.Action<bool> resultAction, GameObject gameObject, DYAdClickType adClickType)
        {
            //防止重复冲过广告
            if (m_AdSucess)
            {
                // A pending undelivered reward makes the new request fail at once, and the earlier
                // request's stored callback and fields stay untouched.
                resultAction?.Invoke(false);
                return;
            }

            this.m_CurAdClickType = adClickType;

            m_GameObject = gameObject;
            this.m_ResultAction = resultAction;
            // The fields must be set before this check, because the month-card path delivers
            // through TryAdWatchCallBack, which reads them.
            if (TryCallBackByMonthCard(resultAction, gameObject))
            {
                return;
            }

            //正式广告
            if (DYSDKMgr.UseSDK)
            {
                if (CPSSDK_Ads.IsRewardVideoAvailable(CPSSDK.Instance))
                {
                    // No result is produced here; it arrives later through the RewardVideoCallback
                    // events.
                    CPSSDK_Ads.ShowRewardVideo(CPSSDK.Instance, null, null);

                }
                else
                {
                    //提示一下广告没准备好
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1061);
                    // When a GameObject was passed, TryAdWatchCallBack(false) also shows tip 1062,
                    // so the player sees both tips.
                    TryAdWatchCallBack(false);
                }

            }
            else
            {
                // With the SDK off, the ad counts as watched: the flag is set and the success path
                // runs 0.1 s later through the same timer callback the SDK path uses.
                m_AdSucess = true;
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, TryWatchAdCallBack);
            }
        }

        private void RewardVideoCallback(CPSRewardVideoEvent action)
        {
            Global.Log("SDK_  [Demo] RewardVideoCallback : " + action.ToString());
            if (action == CPSRewardVideoEvent.AdsStateChanged)
            {
                // Availability is checked again 0.1 s later and broadcast to listeners as a bool.
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, ADStateChanged);
            }
            else if (action == CPSRewardVideoEvent.Closed)
            {
                // The outcome is read 0.3 s after Closed, so an AdRewarded event that arrives
                // within that window still counts as success.
                Global.gApp.gTimerMgr.AddTimer(0.3f, 1, TryWatchAdCallBack);
            }
            else if (action == CPSRewardVideoEvent.AdRewarded)
            {
                // This only records the reward; delivery waits for the Closed event.
                m_AdSucess = true;
            }
        }

        private void ADStateChanged(float a, bool b)
        {
            bool isready = CPSSDK_Ads.IsRewardVideoAvailable(CPSSDK.Instance);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.AdStateChange, isready);
        }

        private void TryWatchAdCallBack(float a, bool b)
        {
            if (m_AdSucess)
            {
                // Only the success path reports to the AF event manager, using the click type's
                // name.
                Global.gApp.gSystemMgr.gAFEventMgr.WatchAdSucess(m_CurAdClickType.ToString()); //主要是想记录打开次数 
                TryAdWatchCallBack(true);
            }
            else
            {
                TryAdWatchCallBack(false);
            }
        }

        /// <summary>
        /// 月卡广告免费
        /// </summary>
        /// <param name="resultAction"></param>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private bool TryCallBackByMonthCard(System.Action<bool> resultAction, GameObject gameObject)
        {
            if (Global.gApp.gSystemMgr.gMonthCardMgr.IsExistAdFree())
            {
                TryAdWatchCallBack(true, true);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 防止遇到广告系统卡死问题,非常时期，这样处理
        /// </summary>
        /// <param name="result"></param>
        private void TryAdWatchCallBack(bool result, bool free = false)
        {
            // The flag is cleared first on every path, so the next WatchAd is accepted even if the
            // callback below throws.
            m_AdSucess = false;
            try
            {
                // A null GameObject means nothing is invoked or shown, so callers must pass a
                // non-null object for their callback to run.
                if (m_GameObject != null)
                {
                    //开始记录日志
                    if (result)
                    {
                        // free is true only on the month-card path, which tells the watch log
                        // where the reward came from.
                        DYThinkingLog.UpdateWatchADLog(m_CurAdClickType, free);
                        m_ResultAction?.Invoke(result);
                        m_ResultAction = null;
                        m_GameObject = null;
                        //增加传入的filter 是否需要，因为这个是客户端调用的广告，不是通过各种验证的
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.WATCHAD, 1);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.WATCHAD, 1));
                    }
                    else
                    {
                        m_ResultAction?.Invoke(result);
                        m_ResultAction = null;
                        m_GameObject = null;
                        // Every failure shows tip 1062 after the callback runs, including the case
                        // where the ad was not ready.
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1062);
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

    }
}
