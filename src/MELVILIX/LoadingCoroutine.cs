using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace MELVILIX
{
    /// <summary>
    /// One step of a scene change, run as a coroutine on the keep node: LoadScene loads the
    /// target scene next to the loading scene and makes it active; UnLoadLoadingScene unloads the
    /// loading scene. Each calls back once done, a frame later, and then removes itself.
    /// </summary>
    public class LoadingCoroutine : MonoBehaviour
    {
        public const string LoadingSceneName = "LoadingScene";

        public void LoadScene(string sceneName, Action callBack)
        {
            StartCoroutine(LoadSceneImp(sceneName, callBack));
        }

        public void UnLoadLoadingScene(Action callBack)
        {
            StartCoroutine(UnLoadSceneImp(LoadingSceneName, callBack));
        }

        private IEnumerator LoadSceneImp(string sceneName, Action callBack)
        {
            AsyncOperationHandle<SceneInstance> handle = Addressables.LoadSceneAsync("Scene/" + sceneName + ".unity", LoadSceneMode.Additive, true, 100);
            while (!handle.IsDone)
            {
                yield return null;
            }
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                SceneManager.SetActiveScene(handle.Result.Scene);
            }
            else
            {
                Debug.LogError("LoadScene failed " + sceneName);
            }
            yield return null;
            Finish(callBack);
        }

        private IEnumerator UnLoadSceneImp(string sceneName, Action callBack)
        {
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                AsyncOperation operation = SceneManager.UnloadSceneAsync(scene);
                while (operation != null && !operation.isDone)
                {
                    yield return null;
                }
            }
            yield return null;
            Finish(callBack);
        }

        private void Finish(Action callBack)
        {
            Destroy(this);
            callBack?.Invoke();
        }
    }
}
