using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace MainApp
{
    /// <summary>
    /// Base of the shell's entry component: posts to the game's servers from a coroutine.
    /// </summary>
    public class DYMainBaseMono : MonoBehaviour
    {
        /// <summary>
        /// Posts postData as a JSON body. callBack gets the answer text, whether the request
        /// succeeded, and the HTTP code; timeOut is in seconds.
        /// </summary>
        public void LoadPost(string url, string postData, Action<string, bool, long> callBack, int timeOut)
        {
            StartCoroutine(PostImp(url, postData, callBack, timeOut));
        }

        private IEnumerator PostImp(string url, string postData, Action<string, bool, long> callBack, int timeOut)
        {
            using (UnityWebRequest webRequest = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
            {
                webRequest.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? string.Empty));
                webRequest.downloadHandler = new DownloadHandlerBuffer();
                webRequest.SetRequestHeader("Content-Type", "application/json");
                webRequest.timeout = timeOut;
                yield return webRequest.SendWebRequest();
                bool result = webRequest.result == UnityWebRequest.Result.Success;
                string txt = webRequest.downloadHandler != null ? webRequest.downloadHandler.text : string.Empty;
                if (!result)
                {
                    Debug.Log("LoadPost failed " + url + " " + webRequest.error);
                }
                callBack?.Invoke(txt, result, webRequest.responseCode);
            }
        }
    }
}
