// Stand-in for the company SDK (com.zw.sdk): BI (ThinkingAnalytics, AppsFlyer and Firebase
// events routed through the SDK). Nothing is sent anywhere; each call is written to the log.
using System.Collections.Generic;

namespace com.zw.sdk
{
    public enum CPSBiType
    {
        CPSBiBSystem,
        APPSFLYERS,
        FIREBASE,
    }

    public static class CPSBiWrapper
    {
        public static void TraceEvent(CPSSDK sdk, CPSBiType biType, string eventName, Dictionary<string, object> properties)
        {
            SdkRuntime.Log("BI " + biType + " event " + eventName + " " + SdkRuntime.Describe(properties));
        }

        public static void TkaUserSetOnce(CPSSDK sdk, Dictionary<string, object> properties)
        {
            SdkRuntime.Log("BI user_setOnce " + SdkRuntime.Describe(properties));
        }

        public static void TkaUserSet(CPSSDK sdk, Dictionary<string, object> properties)
        {
            SdkRuntime.Log("BI user_set " + SdkRuntime.Describe(properties));
        }

        public static void TkaUserAdd(CPSSDK sdk, Dictionary<string, object> properties)
        {
            SdkRuntime.Log("BI user_add " + SdkRuntime.Describe(properties));
        }
    }
}
