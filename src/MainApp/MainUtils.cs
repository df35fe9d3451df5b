using System.IO;
using UnityEngine;

namespace MainApp
{
    /// <summary>
    /// Shell switches shared by the game code: the debug switch and the game id sent to the
    /// servers. Debug is open only for an account that the hot list names; the answer is kept in
    /// a file so it already holds at the next launch, before any login.
    /// </summary>
    public static class MainUtils
    {
        public const int GameId = 1001;

        public static MainHotList MainHotList = new MainHotList();

        public static bool IsDebugOpen()
        {
            return MainHotList.IsOpen();
        }

        /// <summary>
        /// Resources of a build without debug come from the release channel.
        /// </summary>
        public static bool IsReleaseUpdate()
        {
            return !IsDebugOpen();
        }
    }

    /// <summary>
    /// The hot list answer: the accounts for which the debug tools are open. LoadData keeps
    /// whether the given account is among them.
    /// </summary>
    public class MainHotList
    {
        private int m_Open = -1;

        public bool IsOpen()
        {
            if (m_Open < 0)
            {
                m_Open = 0;
                try
                {
                    string path = MainIoUtils.HotListPath;
                    if (File.Exists(path) && File.ReadAllText(path).Trim() == "1")
                    {
                        m_Open = 1;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("MainHotList " + e.Message);
                }
            }
            return m_Open == 1;
        }

        /// <summary>
        /// txt is the server's answer: {"code":0,"data":{"accounts":["id1","id2"]}}. A bad answer
        /// changes nothing.
        /// </summary>
        public void LoadData(string txt, string account)
        {
            try
            {
                MainHotListResp resp = LitJson.JsonMapper.ToObject<MainHotListResp>(txt);
                if (resp == null || resp.code != 0 || resp.data == null || resp.data.accounts == null)
                {
                    return;
                }
                bool open = !string.IsNullOrEmpty(account) && resp.data.accounts.Contains(account);
                m_Open = open ? 1 : 0;
                File.WriteAllText(MainIoUtils.HotListPath, open ? "1" : "0");
            }
            catch (System.Exception e)
            {
                Debug.LogError("MainHotList LoadData " + e.Message);
            }
        }
    }

    public class MainHotListResp
    {
        public int code;
        public MainHotListData data;
    }

    public class MainHotListData
    {
        public System.Collections.Generic.List<string> accounts;
    }
}
