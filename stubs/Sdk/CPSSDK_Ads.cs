// Stand-in for the company SDK (com.zw.sdk): Ads. Once ads are initialized a rewarded video is
// available; showing it plays it to its end: AdRewarded on the next frame, then Closed.
using System;
using System.Collections.Generic;

namespace com.zw.sdk
{
    public enum CPSAdType
    {
        ADMOB,
        MAX,
    }

    public enum CPSRewardVideoEvent
    {
        AdsStateChanged,
        AdRewarded,
        Closed,
    }

    public static class CPSSDK_Ads
    {
        private static readonly List<Action<CPSRewardVideoEvent>> s_Handlers = new List<Action<CPSRewardVideoEvent>>();
        private static bool s_Initialized;

        public static void InitAds(CPSSDK sdk, CPSAdType adType)
        {
            SdkRuntime.Log("Ads InitAds " + adType);
            s_Initialized = true;
            // A video is loaded: the handlers hear the state change.
            SdkRuntime.Post(() => Raise(CPSRewardVideoEvent.AdsStateChanged));
        }

        public static void AddRewardVideoHandler(CPSSDK sdk, Action<CPSRewardVideoEvent> handler)
        {
            if (handler != null)
            {
                s_Handlers.Add(handler);
            }
        }

        public static bool IsRewardVideoAvailable(CPSSDK sdk)
        {
            return s_Initialized;
        }

        public static void ShowRewardVideo(CPSSDK sdk, string placement, string customData)
        {
            if (!s_Initialized)
            {
                // Nothing to play: the video closes without a reward.
                SdkRuntime.Log("Ads ShowRewardVideo: ads not initialized");
                SdkRuntime.Post(() => Raise(CPSRewardVideoEvent.Closed));
                return;
            }
            SdkRuntime.Log("Ads ShowRewardVideo");
            SdkRuntime.PostSequence(
                () => Raise(CPSRewardVideoEvent.AdRewarded),
                () => Raise(CPSRewardVideoEvent.Closed));
        }

        public static void ValidateIntegration(CPSSDK sdk)
        {
            SdkRuntime.Log("Ads ValidateIntegration: initialized=" + s_Initialized);
        }

        private static void Raise(CPSRewardVideoEvent e)
        {
            foreach (var handler in s_Handlers.ToArray())
            {
                handler(e);
            }
        }

        internal static void Reset()
        {
            s_Handlers.Clear();
            s_Initialized = false;
        }
    }
}
