// Stand-in for the company SDK (com.zw.sdk): cloud save (Storage). Keeps one record per player
// and file name, with its content and version number, in files under
// UnityEngine.EngineLoop.DataDir (sdk/storage/<player>/<name>.json). What comes back is what was
// saved; a missing record answers code 50001, a save older than the stored version code 50000.
using System;
using System.IO;
using System.Text.Json;

namespace com.zw.sdk
{
    public class CPSStorage
    {
        public int versionNum;
        public string content = string.Empty;
    }

    public class CPSStorageResult
    {
        public int Code { get; set; }
        public string Message { get; set; } = string.Empty;
        public CPSStorage Storage { get; set; }
    }

    public class CPSDataResult
    {
        public int Code { get; set; }
        public string Message { get; set; } = string.Empty;
    }

    public static class CpsStorageWrapper
    {
        private const int CodeOk = 0;
        private const int CodeVersionConflict = 50000;
        private const int CodeNoRecord = 50001;

        private sealed class Record
        {
            public int versionNum { get; set; }
            public string content { get; set; } = string.Empty;
            public string description { get; set; } = string.Empty;
        }

        private static string RecordPath(string playerId, string fileName)
        {
            string dir = SdkRuntime.Dir(Path.Combine("storage", SdkRuntime.SafeName(playerId)));
            return Path.Combine(dir, SdkRuntime.SafeName(fileName) + ".json");
        }

        private static Record Read(string playerId, string fileName)
        {
            string path = RecordPath(playerId, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            return JsonSerializer.Deserialize<Record>(File.ReadAllText(path));
        }

        /// <summary>Stores the record. With checkVersion, a version below the stored one is refused
        /// (code 50000) and the stored record stays.</summary>
        public static void Save_Profile(CPSSDK sdk, string playerId, string sessionKey, string roleId, string fileName,
            string description, string content, bool checkVersion, int version, Action<CPSDataResult> onResult)
        {
            var result = new CPSDataResult();
            Record old = Read(playerId, fileName);
            if (checkVersion && old != null && version < old.versionNum)
            {
                result.Code = CodeVersionConflict;
                result.Message = "stored version " + old.versionNum + " is newer than " + version;
            }
            else
            {
                var rec = new Record { versionNum = version, content = content ?? string.Empty, description = description ?? string.Empty };
                string path = RecordPath(playerId, fileName);
                File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(rec));
                File.Move(path + ".tmp", path, true);
                result.Code = CodeOk;
                result.Message = "saved";
            }
            SdkRuntime.Log("Storage Save_Profile " + fileName + " v" + version + " -> " + result.Code);
            SdkRuntime.Post(() => onResult?.Invoke(result));
        }

        /// <summary>The stored record with its content, or code 50001.</summary>
        public static void Get_Profile(CPSSDK sdk, string playerId, string sessionKey, string roleId, string fileName,
            Action<CPSStorageResult> onResult)
        {
            CPSStorageResult result = Answer(playerId, fileName, true);
            SdkRuntime.Log("Storage Get_Profile " + fileName + " -> " + result.Code);
            SdkRuntime.Post(() => onResult?.Invoke(result));
        }

        /// <summary>The stored record's version (no content), or code 50001.</summary>
        public static void Get_Profile_Header(CPSSDK sdk, string playerId, string sessionKey, string roleId, string fileName,
            Action<CPSStorageResult> onResult)
        {
            CPSStorageResult result = Answer(playerId, fileName, false);
            SdkRuntime.Log("Storage Get_Profile_Header " + fileName + " -> " + result.Code);
            SdkRuntime.Post(() => onResult?.Invoke(result));
        }

        private static CPSStorageResult Answer(string playerId, string fileName, bool withContent)
        {
            Record rec = Read(playerId, fileName);
            if (rec == null)
            {
                return new CPSStorageResult { Code = CodeNoRecord, Message = "no record" };
            }
            return new CPSStorageResult
            {
                Code = CodeOk,
                Message = "ok",
                Storage = new CPSStorage
                {
                    versionNum = rec.versionNum,
                    content = withContent ? rec.content : string.Empty,
                },
            };
        }
    }
}
