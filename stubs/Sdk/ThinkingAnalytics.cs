// Stand-in for the ThinkingAnalytics SDK: the distinct id (made once, kept under
// UnityEngine.EngineLoop.DataDir) and the dynamic super properties interface.

namespace ThinkingAnalytics
{
    public interface IDynamicSuperProperties
    {
    }

    public static class ThinkingAnalyticsAPI
    {
        /// <summary>This device's analytics id; the same on every call and every run.</summary>
        public static string GetDistinctId(string appId)
        {
            return com.zw.sdk.SdkRuntime.StableId("distinct_id");
        }
    }
}
