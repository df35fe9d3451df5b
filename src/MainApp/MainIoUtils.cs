using System.IO;
using UnityEngine;

namespace MainApp
{
    /// <summary>
    /// Paths of the shell's own files (resource version, update record, hot list) and the hot
    /// list request.
    /// </summary>
    public static class MainIoUtils
    {
        public const string HotListHttpUrl = "https://live-api.example/global/hotlist/v1/get_hot_list";
        public const string HotListIPUrl = "http://203.0.113.10/global/hotlist/v1/get_hot_list";

        /// <summary>
        /// Downloaded resources sit in the bundle folder under persistentDataPath.
        /// </summary>
        public static string BundlePath
        {
            get
            {
                string path = Application.persistentDataPath + "/bundle/";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        public static string VersionBundlePath
        {
            get { return BundlePath + "version.txt"; }
        }

        public static string UpdateRecordPath
        {
            get { return BundlePath + "updaterecord.json"; }
        }

        public static string HotListPath
        {
            get { return Application.persistentDataPath + "/hotlist.txt"; }
        }

        public static string GetHotListHttpPath()
        {
            return HotListHttpUrl;
        }

        public static string GetHotListIPPath()
        {
            return HotListIPUrl;
        }

        public static string GetPostHotListData()
        {
            MainHotListReq req = new MainHotListReq();
            req.gameId = MainUtils.GameId;
            req.version = Application.version;
            return LitJson.JsonMapper.ToJson(req);
        }
    }

    public class MainHotListReq
    {
        public int gameId;
        public string secondId = "hotlist";
        public string version;
    }

    /// <summary>
    /// The update record: every downloaded file by name, with its size.
    /// </summary>
    public class MainFileDTO
    {
        public System.Collections.Generic.Dictionary<string, MainFileItemDTO> Files = new System.Collections.Generic.Dictionary<string, MainFileItemDTO>();
    }

    public class MainFileItemDTO
    {
        public long size;
    }
}
