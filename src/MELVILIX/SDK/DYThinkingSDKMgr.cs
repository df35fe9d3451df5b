using com.zw.sdk;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace MELVILIX.SDK
{
    public class DYThinkingSDKMgr
    {
      

        public void InitSucess()
        {
            if (DYSDKMgr.UseSDK)
            {
                Global.Log("SDK_  ======DYThinkngSDKMgr===InitSucess=1111=======");
                //初始化配置接口
                CPSBiWrapper.TkaUserSetOnce(CPSSDK.Instance, new Installtime().GetDynamicSuperProperties());
                UserSet(new Lastopen().GetDynamicSuperProperties());
                Global.Log("SDK_  ======DYThinkngSDKMgr===InitSucess=222=======");
            }
        }

        public void UserAdd(Dictionary<string, object> trackInfos)
        {
            if (DYSDKMgr.UseSDK)
            {
                CPSBiWrapper.TkaUserAdd(CPSSDK.Instance, trackInfos);
            }
#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
            if (Global.ShowLog)
            {
                StringBuilder sbParam = new StringBuilder(trackInfos.Count);
                string str1 = ":", str2 = "   ";
                foreach (var pair in trackInfos)
                {
                    sbParam.Append(pair.Key);
                    sbParam.Append(str1);
                    sbParam.Append(pair.Value.ToString());
                    sbParam.Append(str2);
                }

                Global.Log("SDK_ UserAdd " + sbParam.ToString());
            }
#endif
        }

        public void UserSet(Dictionary<string, object> trackInfos)
        {
            if (DYSDKMgr.UseSDK)
            {
                CPSBiWrapper.TkaUserSet(CPSSDK.Instance, trackInfos);
            }
#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
            if (Global.ShowLog)
            {
                var sbParam = new System.Text.StringBuilder(trackInfos.Count);
                string str1 = ":", str2 = "   ";
                foreach (var pair in trackInfos)
                {
                    sbParam.Append(pair.Key);
                    sbParam.Append(str1);
                    sbParam.Append(pair.Value.ToString());
                    sbParam.Append(str2);
                }

                Global.Log("SDK_ UserSet " + sbParam.ToString());
            }
#endif
        }

        public void Track(string m_TrackKey, Dictionary<string, object> trackInfos)
        {
            if (DYSDKMgr.UseSDK)
            {
                CPSBiWrapper.TraceEvent(CPSSDK.Instance, CPSBiType.CPSBiBSystem, m_TrackKey, trackInfos);
            }

#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS
            if (Global.ShowLog)
            {
                StringBuilder sbParam = new StringBuilder(trackInfos.Count);
                string str1 = ":", str2 = "   ";
                foreach (var pair in trackInfos)
                {
                    if (pair.Value != null)
                    {
                        sbParam.Append(pair.Key);
                        sbParam.Append(str1);
                        sbParam.Append(pair.Value.ToString());
                        sbParam.Append(str2);
                    }
                }

                Global.Log("SDK_ Track " + sbParam.ToString());
            }
#endif
        }

    }
    //防止 无字段的话 无法发送数据

    public abstract class ThinkingTrackBase
    {
        protected Dictionary<string, object> m_TrackInfos = new Dictionary<string, object>();
        protected string m_TrackKey = string.Empty;

        public ThinkingTrackBase()
        {
            m_TrackInfos.Add("res_version", Global.GetResVerition());
            m_TrackInfos.Add("package_version", Global.GetGameVersion());
        }

        public void SendTracks()
        {
            if (m_TrackKey != string.Empty)
            {
                Global.gApp.gSdkMgr.ThinkingSDKMgr.Track(m_TrackKey, m_TrackInfos);
            }
            else
            {
                Debug.LogError("TrackKey " + m_TrackKey);
            }
        }
        public void SetValForce(string key, object val)
        {
            if (m_TrackInfos.ContainsKey(key))
            {
                m_TrackInfos[key] = val;
            }
            else
            {
                m_TrackInfos.Add(key, val);
            }
        }

        public void SetVal(string key, object val)
        {
            if (m_TrackInfos.ContainsKey(key))
            {
                if (val != null)
                {
                    m_TrackInfos[key] = val;
                }
                else
                {
                    m_TrackInfos[key] = string.Empty;
                }

            }
            else
            {
                Debug.LogError("un use key" + key);
            }

        }
    }

    public class ThinkingStageTrack : ThinkingTrackBase
    {
        public ThinkingStageTrack()
        {
            m_TrackKey = "StageInfo";
            m_TrackInfos.Add("stage_id", string.Empty);
            m_TrackInfos.Add("stage_result", string.Empty);
            m_TrackInfos.Add("play_times", string.Empty);
            m_TrackInfos.Add("role_weapon", string.Empty);
            m_TrackInfos.Add("weapon_rank", string.Empty);
            m_TrackInfos.Add("weapon_lv", string.Empty);
            m_TrackInfos.Add("equip_count", string.Empty);
            m_TrackInfos.Add("equip_lv", string.Empty);
            m_TrackInfos.Add("stage_revive", string.Empty);
            m_TrackInfos.Add("pet_num", string.Empty);
            m_TrackInfos.Add("pet_id1", string.Empty);
            m_TrackInfos.Add("pet_id2", string.Empty);
            m_TrackInfos.Add("pet_id3", string.Empty);
            m_TrackInfos.Add("pet_id4", string.Empty);
            m_TrackInfos.Add("pet_atk", string.Empty);
            m_TrackInfos.Add("pet_lv", string.Empty);
            m_TrackInfos.Add("citiao", string.Empty);
            m_TrackInfos.Add("attr_atk", string.Empty);
            m_TrackInfos.Add("stage_duration", string.Empty);
            m_TrackInfos.Add("coins", string.Empty);
            m_TrackInfos.Add("diamonds", string.Empty);
            m_TrackInfos.Add("loginday", string.Empty);
            
            //head   兼容无装备的情况
            m_TrackInfos.Add("helmet_id", -1);
            m_TrackInfos.Add("armor_id", -1);
            m_TrackInfos.Add("legArmor_id", -1);
            m_TrackInfos.Add("shoes_id", -1);
            m_TrackInfos.Add("energyringleft_id", -1);
            m_TrackInfos.Add("helmet_lv", -1);
            m_TrackInfos.Add("armor_lv", -1);
            m_TrackInfos.Add("legArmor_lv", -1);
            m_TrackInfos.Add("shoes_lv", -1);
            m_TrackInfos.Add("energyringleft_lv", -1);

            m_TrackInfos.Add("camp_lv", 0);
            m_TrackInfos.Add("distance", 0);
        }
    }

    public class ThinkingADEventTrack : ThinkingTrackBase
    {
        public ThinkingADEventTrack()
        {
            m_TrackKey = "AdEvent";
            m_TrackInfos.Add("ad_type", string.Empty);
            m_TrackInfos.Add("ad_free", string.Empty);
            m_TrackInfos.Add("ad_position", string.Empty);
            m_TrackInfos.Add("login_day", string.Empty);
        }
    }


    public class ThinkingUpdateEventTrack : ThinkingTrackBase
    {
        public ThinkingUpdateEventTrack()
        {
            m_TrackKey = "UpdateEvent";
            m_TrackInfos.Add("equip_id", string.Empty);
            m_TrackInfos.Add("type", string.Empty);
            m_TrackInfos.Add("equip_rank", string.Empty);
            m_TrackInfos.Add("equip_qua", string.Empty);
            m_TrackInfos.Add("login_day", string.Empty);
        }
    }

    public class ThinkingLoginEventTrack : ThinkingTrackBase
    {
        public ThinkingLoginEventTrack()
        {
            m_TrackKey = "LoginEvent";
            m_TrackInfos.Add("login_day", string.Empty);
        }
    }

    public class ThinkingChargeEventTrack : ThinkingTrackBase
    {
        public ThinkingChargeEventTrack()
        {
            m_TrackKey = "PurchaseEvent";
            m_TrackInfos.Add("product_id", string.Empty);
            m_TrackInfos.Add("price", string.Empty);
            m_TrackInfos.Add("first_purchase", string.Empty);
            m_TrackInfos.Add("current_stage", string.Empty);
            m_TrackInfos.Add("current_atk", string.Empty);
            m_TrackInfos.Add("loginday", string.Empty);
        }
    }


    public class ThinkingItemChangeTrack : ThinkingTrackBase
    {
        public ThinkingItemChangeTrack()
        {
            m_TrackKey = "ItemChange";
            m_TrackInfos.Add("amount", string.Empty);
            m_TrackInfos.Add("currency", string.Empty);
            m_TrackInfos.Add("change_reason", string.Empty);
            m_TrackInfos.Add("after", string.Empty);
        }
    }

    public class ThinkngInitFinishTrack : ThinkingTrackBase
    {
        public ThinkngInitFinishTrack()
        {
            m_TrackKey = "sdk_init_finish";
            m_TrackInfos.Add("ThinkId", string.Empty);
        }
    }

    public class ThinkingloginReqTrack : ThinkingTrackBase
    {
        public ThinkingloginReqTrack()
        {
            m_TrackKey = "sdk_login_req";
            m_TrackInfos.Add("LoginType", string.Empty);
            m_TrackInfos.Add("ThinkId", string.Empty);
        }
    }


    public class ThinkLoginCallBackTrack : ThinkingTrackBase
    {
        public ThinkLoginCallBackTrack()
        {
            m_TrackKey = "sdk_login_callback";
            m_TrackInfos.Add("LoginType", string.Empty);
            m_TrackInfos.Add("ThinkId", string.Empty);
            m_TrackInfos.Add("Result", string.Empty);
            m_TrackInfos.Add("ResCode", string.Empty);
        }
    }

    //评论事件
    public class ThinkingRateEvent : ThinkingTrackBase
    {
        public ThinkingRateEvent()
        {
            m_TrackKey = "RateEvent";
            m_TrackInfos.Add("current_stage", string.Empty);
            m_TrackInfos.Add("star_num", string.Empty);
            m_TrackInfos.Add("login_day", string.Empty);
            
        }

    }
    //抽卡事件
    public class ThinkingLotteryEvent : ThinkingTrackBase
    {
        public ThinkingLotteryEvent()
        {
            m_TrackKey = "LotteryEvent";
            m_TrackInfos.Add("type",string.Empty);
            m_TrackInfos.Add("current_stage", string.Empty);
            m_TrackInfos.Add("login_day", string.Empty);
            m_TrackInfos.Add("consume_num", string.Empty);
            m_TrackInfos.Add("costTicketNum", string.Empty);
            m_TrackInfos.Add("activity_name", string.Empty);
        }
    }
    //塔斗事件
    public class ThinkingTowerPvPEvent : ThinkingTrackBase
    {
        public ThinkingTowerPvPEvent()
        {
            m_TrackKey = "TowerPvP";
            m_TrackInfos.Add("season", string.Empty);
            m_TrackInfos.Add("stage", string.Empty);
            m_TrackInfos.Add("lv", string.Empty);
            m_TrackInfos.Add("rank", string.Empty);
            m_TrackInfos.Add("farthest", string.Empty);
            m_TrackInfos.Add("times", string.Empty);
            m_TrackInfos.Add("login_day", string.Empty);

        }
    }

}
