/*
 * Fetches the player's season state from the server. GetReq posts the encrypted JSON of a
 * DYSeasonDataServerReq to an endpoint chosen by the debug flag. The response text then goes to
 * GetResp, which unwraps two layers: a plain DYSeasonRespData envelope and, inside its data
 * string, an encrypted DYSeasonDataServerResp. That inner object carries the user's season, the
 * stage reward list and the rank list.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using MainApp;
using UnityEngine.Networking;

/// <summary>
/// Outer response envelope shared by the season calls. msg and data start empty, so they stay empty
/// strings rather than null unless the reply sets them.
/// </summary>
public class DYSeasonRespData
{
    public int code;
    public string msg = string.Empty;
    public string data = string.Empty;
}

public class DYSeasonRewardsItem
{
    public int seasonId;
    public int stage;
    public int duan;
    public int rank;
    public long score;
}

public class DYUserSeason
{
    public int seasonId;
    public int stage;
    public int duan;
    public int rank;
    public long score;
    public long stageStartTime;
    public long stageEndTime;
}

public class DYSeasonDataServerReq
{
    public string name;
    public string uid;
    public int regTime;
    public long power;
    public int roleId;
    public int weaponId;

    private DYSeasonDataServerReq()
    {
    }

    public DYSeasonDataServerReq(string _name, string _uid, int _regTime, long _power, int _roleId, int _weaponId)
    {
        name = _name;
        uid = _uid;
        regTime = _regTime;
        power = _power;
        roleId = _roleId;
        weaponId = _weaponId;
    }
}

/// <summary>
/// Decrypted season payload. GetResp overwrites its code and msg with the envelope's values, so
/// those two fields never come from the payload itself.
/// </summary>
public class DYSeasonDataServerResp
{
    public int code;
    public DYUserSeason userSeason;
    public List<DYSeasonRewardsItem> stageList;
    public List<DYTowerPvpRankItem> rankList;
    public string msg = string.Empty;

    public DYUserSeason UserSeason
    {
        get { return userSeason; }
    }

    public List<DYSeasonRewardsItem> StageList
    {
        get { return stageList; }
    }

    public List<DYTowerPvpRankItem> RankList
    {
        get { return rankList; }
    }
}

public class DYSeasonDataServer
{
    public static string GetReqUrl()
    {
        bool useOfficialAddress = !MainUtils.IsDebugOpen();
        if (useOfficialAddress)
        {
            return "https://api.example/zw2/season/open";
        }
        else
        {
            return "https://test-api.example/zw2/season/open";
        }
    }

    public static UnityWebRequest GetReq(DYSeasonDataServerReq req)
    {
        UnityWebRequest www = new UnityWebRequest(GetReqUrl(), "POST")
        {
            uploadHandler = new UploadHandlerRaw(
                Encoding.Default.GetBytes(DYServerDES.DESEncrypt(JsonMapper.ToJson(req)))),
            downloadHandler = new DownloadHandlerBuffer()
        };
        www.SetRequestHeader("Content-Type", "application/json");
        // The timeout is in seconds, so the request is aborted after 3 s.
        www.timeout = 3;
        return www;
    }

    public static DYSeasonDataServerResp GetResp(string dataText)
    {
        // Only the envelope is plain JSON; its data field holds the encrypted payload that is
        // decrypted next.
        DYSeasonRespData dataSave = JsonMapper.ToObject<DYSeasonRespData>(dataText);
        DYSeasonDataServerResp resp =
            JsonMapper.ToObject<DYSeasonDataServerResp>(DYServerDES.DESDecrypt(dataSave.data));
        // Status and message always come from the envelope and replace anything parsed from the
        // decrypted payload.
        resp.code = dataSave.code;
        resp.msg = dataSave.msg;
        return resp;
    }
}
