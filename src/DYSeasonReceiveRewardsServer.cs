/*
 * Prepares the season reward-claim call: GetReqUrl picks the endpoint, GetReq encrypts the
 * request's JSON into a POST body, and GetResp parses the reply text. The caller sends the request
 * and passes the downloaded text to GetResp.
 */
using UnityEngine;

public class DYSeasonReceiveRewardsServer
{
    public static string GetReqUrl()
    {
        string reqUrl = DYServerUrl.SeasonReceiveRewardsUrlQA;
        // QA is the default, and the release address replaces it only when debugging is off.
        if (!MainApp.MainUtils.IsDebugOpen())
        {
            reqUrl = DYServerUrl.SeasonReceiveRewardsUrlRelease;
        }
        return reqUrl;

    }
    public static UnityEngine.Networking.UnityWebRequest GetReq(DYSeasonReceiveRewardsServerReq req)
    {
        string reqUrl = GetReqUrl();
        UnityEngine.Networking.UnityWebRequest webRequest = new UnityEngine.Networking.UnityWebRequest(reqUrl, UnityEngine.Networking.UnityWebRequest.kHttpVerbPOST)
        {
            uploadHandler = new UnityEngine.Networking.UploadHandlerRaw(System.Text.Encoding.Default.GetBytes(DYServerDES.DESEncrypt(LitJson.JsonMapper.ToJson(req)))),
            downloadHandler = new UnityEngine.Networking.DownloadHandlerBuffer()
        };
        webRequest.SetRequestHeader("Content-Type", "application/json");
        webRequest.timeout = 3;
        return webRequest;
    }
    public static DYSeasonRespData GetResp(string dataText)
    {
        // The reply is parsed as plain JSON, without going through DESDecrypt.
        DYSeasonRespData respData = LitJson.JsonMapper.ToObject<DYSeasonRespData>(dataText);
        return respData;
    }
}
