/*
 * Persists a string key-value store for local settings, along with the language and the first
 * install time. Every setter writes the data straight away. The typed getters parse the stored
 * strings and fall back to a default when a key is missing or the text does not parse.
 * LoadLocalData seeds the install time on first run, fills in a default language, marks the
 * current resource version with 1, and records the device country in lowercase. DYMailMgr later
 * reads the version mark and the nation value to filter server mail.
 */
using UnityEngine;
using com.zw.sdk;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// 本地杂项管理器(未上传)
    /// </summary>
    public class DYMiscMgr : DYBaseDataMgr<DYMiscDTO>
    {
        public DYMiscMgr():base(){}
        //----------------------------------------------------------------

        public override void LoadLocalData()
        {
            LoadFileImp("misc");

            //Check CheckInstallTime
            if (m_GameData.InstallTime < 0)
            {
                double curTime = DateTimeUtil.GetMills(System.DateTime.Now);
                m_GameData.InstallTime = curTime;
                SaveLocalData();
            }

            // check SetLanguage
            if(Language == null || Language.Equals(GameConstVal.EmepyStr))
            {
                // Assigning through the Language property also saves the data.
                Language = Global.gApp.gGameData.GetCurSystemLanguage();
            }

            string curVer = Global.GetResVerition();
            if (!string.IsNullOrEmpty(curVer))
            {
                // The version key is written only when absent, so an existing value, even 0, is
                // not overwritten.
                if (!HasKey(curVer)) 
                {
                    SetIntVal(curVer, 1);
                }
            }

            // Application.isPlaying is false in edit mode, so the SDK country lookup runs only at
            // play time.
            if (Application.isPlaying) 
            {
                // 更新地区信息
                if(string.IsNullOrEmpty(GetVal(GameConstVal.Nation)) || MainApp.MainUtils.IsDebugOpen())
                {
                    string country = CPSSDK_Utils.GetSystemCountry(CPSSDK.Instance);
                    if (!string.IsNullOrEmpty(country))
                    {
                        SetVal(GameConstVal.Nation, country.ToLower());
                    }
                }
            }            
        }


        //本地杂项管理
        public void SetVal(string key, string val)
        {
            // Each call saves the whole data set, so many SetVal calls in a row mean many writes.
            if (m_GameData.MiscData.ContainsKey(key))
            {
                m_GameData.MiscData[key] = val;
            }
            else
            {
                m_GameData.MiscData.Add(key, val);
            }
            SaveLocalData();
        }

        public string GetVal(string key)
        {
            string resVal;
            if (m_GameData.MiscData.TryGetValue(key, out resVal))
            {
                return resVal;
            }
            else
            {
                return string.Empty;
            }
        }

        public void SetIntVal(string key, int val)
        {            
            SetVal(key, val.ToString());
        }

        public void SetFloatVal(string key, float val)
        {
            // InvariantCulture keeps the decimal separator as '.', so for example 1.5 is stored as
            // "1.5" on any device locale.
            SetVal(key, val.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public bool HasKey(string key)
        {
            return m_GameData.MiscData.ContainsKey(key);
        }

        /// <summary>
        /// Returns defaultVal both when the key is missing and when the stored text does not parse
        /// as an int.
        /// </summary>
        public int GetIntVal(string key,int defaultVal = 0)
        {
            string str;
            if (m_GameData.MiscData.TryGetValue(key, out str))
            {
                int result;
                if (Global.gApp.TryIntParse(str, out result))
                {
                    return result;
                }
                else
                {
                    return defaultVal;
                }
            }
            else
            {
                return defaultVal;
            }
        }

        public float GetFloatVal(string key, float defaultVal = 0)
        {
            string str;
            if (m_GameData.MiscData.TryGetValue(key, out str))
            {
                float result;
                if (Global.gApp.TryFloatParse(str, out result))
                {
                    return result;
                }
                else
                {
                    return defaultVal;
                }
            }
            else
            {
                return defaultVal;
            }
        }
        
        // 空接口
        public override void InitDataImp()
        {
        }

        public string Language
        {
            get
            {
                return m_GameData.language;
            }
            // Every assignment saves, even when the value is unchanged.
            set
            {
                m_GameData.language = value;
                SaveLocalData();
            }
        }

        public double InstallTime()
        {
            return m_GameData.InstallTime;
        }
    }
}
