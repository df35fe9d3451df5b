// Stand-in for the company SDK (com.zw.sdk): the SDK object, GDPR consent, utilities and the
// event tracer. Consent agrees; ATT and country answer plainly; calls are written to the log.
using System;
using System.Globalization;

namespace com.zw.sdk
{
    public class CPSSDK
    {
        public static CPSSDK Instance { get; } = new CPSSDK();

        internal bool ThirdPartySdksStarted { get; private set; }

        public void Init3rdSdk()
        {
            ThirdPartySdksStarted = true;
            SdkRuntime.Log("Init3rdSdk");
        }

        /// <summary>For tests that boot the game more than once in one process (next to
        /// UnityEngine.EngineLoop.Reset): forgets the handlers the game added, callbacks not yet
        /// delivered and the test payment switch. Files under the data dir stay.</summary>
        public static void Reset()
        {
            SdkRuntime.Reset();
            CPSSDK_Passport.Reset();
            CPSSDK_Payment.Reset();
            CPSSDK_Ads.Reset();
            Instance.ThirdPartySdksStarted = false;
        }
    }

    public static class CPSSDK_Gdpr
    {
        /// <summary>The player agrees; the answer comes on a later frame.</summary>
        public static void ShowGdpr(CPSSDK sdk, Action<bool> onResult)
        {
            SdkRuntime.Log("ShowGdpr: agreed");
            SdkRuntime.Post(() => onResult?.Invoke(true));
        }
    }

    public static class CPSSDK_Utils
    {
        public static void ShowAtt(CPSSDK sdk)
        {
            SdkRuntime.Log("ShowAtt");
        }

        /// <summary>The system's region (two letters), or "" when the system names none.</summary>
        public static string GetSystemCountry(CPSSDK sdk)
        {
            try
            {
                if (CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture))
                {
                    return string.Empty;
                }
                return RegionInfo.CurrentRegion.TwoLetterISORegionName;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }
    }

    public static class CPSSDK_Event
    {
        internal static string TracerUserId { get; private set; }

        public static void SetTracerUserId(CPSSDK sdk, string userId)
        {
            TracerUserId = userId;
            SdkRuntime.Log("SetTracerUserId " + userId);
        }
    }
}
