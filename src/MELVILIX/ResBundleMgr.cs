/*
 * Addressables-backed ResMgr. It loads assets synchronously by formatting the path into a per-type
 * address pattern. On unload it releases every cached prefab, atlas, clip and sprite through
 * Addressables, then calls the base unload.
 */
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.AddressableAssets;

namespace MELVILIX
{
    public class ResBundleMgr : ResMgr
    {
        public override void UnLoadAssets()
        {
            foreach (var kv in m_Prefabs)
            {
                // Prefab entries use ReleaseInstance; atlases, clips and sprites use Release.
                Addressables.ReleaseInstance(kv.Value);
            }
            foreach (var kv in m_SpriteAtlas)
            {
                Addressables.Release(kv.Value);
            }
            foreach (var kv in m_AllClip)
            {
                Addressables.Release(kv.Value);
            }
            foreach (var kv in m_AllSprite)
            {
                Addressables.Release(kv.Value);
            }
            base.UnLoadAssets();
        }

        public override U LoadAssets<U>(string path, ResType resType)
        {
            try
            {
                if (path == string.Empty)
                {
                    UnityEngine.Debug.LogError(" 加载资源失败，请检查资源路径、大小写、名字是否正确 " + path);
                    return default(U);
                }
                // m_ResTypeSuffix[resType] is a format pattern with path as its single argument. A
                // resType missing from the dictionary throws and is caught below.
                AsyncOperationHandle<U> asy = Addressables.LoadAssetAsync<U>(string.Format(m_ResTypeSuffix[resType], path));
                if (asy.Status == AsyncOperationStatus.Failed)
                {
                    UnityEngine.Debug.LogError(" 加载资源失败，请检查资源路径、大小写、名字是否正确 " + path);
                    return default(U);
                }
                // Blocks until the load finishes. Every failure path instead returns default,
                // which is null for asset types.
                return asy.WaitForCompletion();
            }
            catch (System.Exception)
            {
                UnityEngine.Debug.LogError(" 加载资源失败，请检查资源路径、大小写、名字是否正确 " + path);
                return default(U);
            }
        }
    }
}
