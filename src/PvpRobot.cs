/*
 * Drives one simulated player through a season cycle against the season servers, using Unity
 * coroutines. StartRobot runs GetSeasonDataByServer, which copies the server's season record into
 * the public fields. Only when the season id is non-zero does it go on to run ChangeRank and then
 * SettlementSeasonData. Each step sends one web request and waits for it; a transport failure or a
 * non-zero response code is logged, and the caller is never stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class PvpRobot
{
    public string name;
    public string uid;
    public int InstallTime;
    public int seasonId;
    public int stage;
    public int duan;
    public int rank;
    public long score;

    /// <summary>
    /// Starts false and is set in ChangeRank before the score request is sent, whether or not that
    /// request later succeeds.
    /// </summary>
    public bool isScore;
    public PvpRobot(string _name,string _uid)
    {
        name = _name;
        uid = _uid;
        // Every robot sends this same fixed install time with its season data request.
        InstallTime = 1681988451;
        isScore = false;
    }

    public bool IsExistSeason()
    {
        // Zero means the fetched record has no season, so the score change and settlement are
        // skipped.
        return seasonId != 0;
    }
    
    public IEnumerator StartRobot()
    {
        yield return GetSeasonDataByServer();
        yield return true;
    }
    // 从服务器获取数据
    public IEnumerator GetSeasonDataByServer()
    {
        // The request also carries a random int from 1000 to 9999, because the integer overload of
        // Random.Range excludes its upper bound.
        using (UnityWebRequest webRequest = DYSeasonDataServer.GetReq(new DYSeasonDataServerReq(name,uid,InstallTime,UnityEngine.Random.Range(1000,10000),0,0)))
        {
            yield return webRequest.SendWebRequest();
            if (webRequest.result == UnityWebRequest.Result.Success)
            {
                DYSeasonDataServerResp resp = DYSeasonDataServer.GetResp(webRequest.downloadHandler.text);
                if (resp.code == 0)
                {
                    if (resp.UserSeason!=null)
                    {
                        seasonId = resp.UserSeason.seasonId;
                        stage = resp.UserSeason.stage;
                        duan = resp.UserSeason.duan;
                        rank = resp.UserSeason.rank;
                        score = resp.UserSeason.score;
                        // The score is changed before rewards are settled, and each step waits for
                        // the previous request to finish.
                        if (IsExistSeason())
                        {
                            yield return ChangeRank();
                            yield return SettlementSeasonData();
                        }
                    }
                    else
                    {
                        Debug.LogError($"{name} 请求赛季数据失败 code " + resp.code);
                    }

                }
                else 
                {
                    Debug.LogError($"{name} 请求赛季数据失败 code " + resp.code);
                }
            }
            else {
                Debug.LogError($"{name} 请求赛季数据失败 ");
            }
        }
        yield return true;
    }
    
    
    private IEnumerator SettlementSeasonData()
    {
        using (UnityWebRequest webRequest = DYSeasonReceiveRewardsServer.GetReq(new DYSeasonReceiveRewardsServerReq(uid)))
        {
            yield return webRequest.SendWebRequest();
            if (webRequest.result == UnityWebRequest.Result.Success)
            {
                DYSeasonRespData resp = DYSeasonReceiveRewardsServer.GetResp(webRequest.downloadHandler.text);
                if (resp.code != 0)
                {
                    Debug.LogError($"{name} 结算奖励失败 code " + resp.code);
                }
            }
            else {
                Debug.LogError($"{name} 结算奖励失败 ");
            }
        }
        yield return true;
    }

    public IEnumerator ChangeRank()
    {
        // The integer Random.Range excludes its maximum, so change falls in 1 to 49 and _score in
        // 1000 to 9999, for example 12 and 4370.
        int change = UnityEngine.Random.Range(1,50);
        int _score = UnityEngine.Random.Range(1000,10000);
        // With those ranges both values are always positive, so isScore is always set here.
        if (change>0 && _score>0)
        {
            isScore = true;
        }
        using (UnityWebRequest webRequest = DYSeasonChangeScoreServer.GetReq(new DYSeasonChangeScoreServerReq(uid,change,_score)))
        {
            yield return webRequest.SendWebRequest();
            if (webRequest.result == UnityWebRequest.Result.Success)
            {
                DYSeasonRespData resp = DYSeasonChangeScoreServer.GetResp(webRequest.downloadHandler.text);
                if (resp.code != 0)
                {
                    Debug.LogError($"{name} 同步分数失败 code " + resp.code);
                }
            }
            else {
                Debug.LogError($"{name} 同步分数失败 ");
            }
        }
        yield return true;
    }
}
