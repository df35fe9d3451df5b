/*
 * Unity entry component that drives the static App. Awake seeds randomness, installs extensions,
 * keeps the parent object alive across scene loads and hands that object to gApp. Update then
 * forwards each frame's unscaled delta to gApp. Log and LogError print only when ShowLog is set,
 * which Awake enables from a marker file in the document path or from the debug switch. The
 * version getters parse their value on the first call and cache it.
 */
using MainApp;
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using MELVILIX.Skip;

namespace MELVILIX
{
    public class Global : DYMainBaseMono
    {
        private static string ResVersion = string.Empty;
        private static int GameVersion = -1;

        public static bool UseSpine2D = false;
        public static App gApp = new App();
        public static bool ShowLog = false;
        //----------------------------------------------------------------
        private void Awake()
        {
            // The tick count is cast unchecked, so only its low 32 bits seed the generator.
            UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
            JsonExtend.Extend();
            Extension.Extend();

            // The parent object, not this one, is kept across scene loads, and the same parent is
            // the root handed to gApp.
            DontDestroyOnLoad(this.gameObject.transform.parent.gameObject);
            gApp.Awake(this, this.gameObject.transform.parent.gameObject);

            if (File.Exists(IoUtils.GetDocumentPath() + "qqlog") || MainUtils.IsDebugOpen())
            {
                ShowLog = true;
            }
        }

        private void Update()
        {
            // This is the raw Time.deltaTime, not BaseScene.GetDtTime, so TimeScale is not applied
            // at this level.
            float deltaTime = Time.deltaTime;
            if (gApp != null)
            {
                gApp.DUpdate(deltaTime);
            }
        }

        private void OnDestroy()
        {
        }

        public static void Log(object logStr)
        {
            if (ShowLog)
            {
                UnityEngine.Debug.Log(logStr);
            }     
        }

        public static void LogError(object logStr)
        {
            if (ShowLog)
            {
                UnityEngine.Debug.LogError(logStr);
            }            
        }

        public static void QuitGame()
        {
            Application.Quit();
        }

        public static int GetGameVersion()
        {
            // The value is cached once it is non-negative. Separators are stripped, so "1.2.3"
            // becomes "123" and parses to 123. On a parse failure, 10000 is returned and the error
            // is logged whether or not ShowLog is set.
            if (Global.GameVersion < 0)
            {
                string tempVer = Application.version.Trim().Replace(".", "").Replace("-", "").Replace("_", "");
                if (!gApp.TryIntParse(tempVer, out Global.GameVersion))
                {
                    UnityEngine.Debug.LogError("Application.version Is wrong" + Application.version);
                    return 10000;
                }
            }
            return Global.GameVersion;
        }

        public static string GetResVerition()
        {
            // The version file is read only while the cache is empty. A missing file or a caught
            // exception leaves it empty, so the next call tries again.
            if (string.IsNullOrEmpty(Global.ResVersion))
            {
                try
                {
                    string verionPath = MainIoUtils.VersionBundlePath;
                    if (File.Exists(verionPath))
                    {
                        MainVersion versionTemp = new MainVersion();
                        string versionStr = File.ReadAllText(verionPath);
                        versionTemp.LoadVersion(versionStr);
                        Global.ResVersion = versionTemp.GetVerDic();
                    }
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("GetResVerition " + e.Message);
                }
            }       
            return Global.ResVersion;
        }



        private void OnApplicationFocus(bool focus)
        {
            gApp?.OnApplicationFocus(focus);
        }

        public static int GetTouchCount()
        {
            return Input.touchCount;
        }
    }

}
