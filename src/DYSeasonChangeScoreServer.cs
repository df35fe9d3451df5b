/*
 * Builds the season score-update call. A request object holding uid, rank and score is serialized
 * to JSON with LitJson, passed through DYServerDES.DESEncrypt, and posted as raw bytes to an
 * endpoint chosen by the debug flag. The caller sends the returned UnityWebRequest and hands the
 * response text to GetResp, which parses the plain DYSeasonRespData envelope. GetReqJson produces
 * the same encrypted body as a string without building a request.
 */
using System.Text;
using LitJson;
using MainApp;
using UnityEngine.Networking;

public class DYSeasonChangeScoreServerReq
{
    public string uid;
    public int rank;
    public int score;

    private DYSeasonChangeScoreServerReq()
    {
    }

    public DYSeasonChangeScoreServerReq(string _uid, int _rank, int _score)
    {
        uid = _uid;
        rank = _rank;
        score = _score;
    }
}

public class DYSeasonChangeScoreServer
{
    public static string GetReqUrl()
    {
        // Debug builds post to the test host; all other builds use the official one.
        bool useOfficialAddress = !MainUtils.IsDebugOpen();
        if (useOfficialAddress)
        {
            return "https://api.example/zw2/season/updateScore";
        }
        else
        {
            return "https://test-api.example/zw2/season/updateScore";
        }
    }

    public static UnityWebRequest GetReq(DYSeasonChangeScoreServerReq req)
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

    public static string GetReqJson(string _uid, int _rank, int _score)
    {
        return DYServerDES.DESEncrypt(JsonMapper.ToJson(new DYSeasonChangeScoreServerReq(_uid, _rank, _score)));
    }

    public static DYSeasonRespData GetResp(string dataText)
    {
        return JsonMapper.ToObject<DYSeasonRespData>(dataText);
    }
}

public class DYSeasonReceiveRewardsServerReq
{
    public string uid;

    public DYSeasonReceiveRewardsServerReq(string _uid)
    {
        uid = _uid;
    }
}
