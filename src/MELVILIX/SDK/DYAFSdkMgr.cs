/*
 * Sends analytics events to the AppsFlyer channel of the CPSSDK bi wrapper and, when
 * Global.ShowLog is on, echoes each event and its parameters to the log. InitSucess sends af_open
 * once the SDK is up, through the same Track path.
 */
using com.zw.sdk;
using LitJson;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


namespace MELVILIX.SDK
{
    public class DYAFSdkMgr
    {
        public void InitSucess()
        {
            if (DYSDKMgr.UseSDK)
            {
                Global.Log("SDK_  ======DYAFSdkMgr===InitSucess=1111=======");
                Track("af_open", new Dictionary<string, object>());
                Global.Log("SDK_  ======DYAFSdkMgr===InitSucess=2222=======");
            }
        }

        /// <summary>
        /// Sending and logging are independent: with UseSDK off, the event still reaches the log if
        /// ShowLog is on. Whenever ShowLog is on, trackInfos and every value in it must be
        /// non-null, because Count and ToString are read.
        /// </summary>
        public void Track(string afKey, Dictionary<string, object> trackInfos)
        {
            if (DYSDKMgr.UseSDK)
            {
                CPSBiWrapper.TraceEvent(CPSSDK.Instance, CPSBiType.APPSFLYERS, afKey, trackInfos);
            }

            if (Global.ShowLog)
            {
                Global.Log("SDK_  appflyer ============  +    " + afKey);
                // The capacity is only a starting size and the builder grows as needed. For
                // example, {lv:3, id:7} is logged as lv:3   id:7   with three spaces after each
                // pair.
                StringBuilder val = new StringBuilder(trackInfos.Count);
                var split1 = ":";
                var split2 = "   ";
                foreach (var item in trackInfos)
                {
                    val.Append(item.Key);
                    val.Append(split1);
                    val.Append(item.Value.ToString());
                    val.Append(split2);
                }
                Global.Log("SDK_  " + val.ToString());
            }
        }



    }
}
