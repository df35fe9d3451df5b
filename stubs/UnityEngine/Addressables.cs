// Stand-in for Unity's Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement.*):
// loads go to the asset stand-in (Assets.cs). A load is resolved at once (a key that cannot be had fails
// at once); a successful handle becomes done on the next frame of the EngineLoop or at WaitForCompletion,
// and then runs its Completed callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None = 0,
        Succeeded = 1,
        Failed = 2,
    }

    public struct DownloadStatus
    {
        public long TotalBytes;
        public long DownloadedBytes;
        public bool IsDone;
        public float Percent => TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : (IsDone ? 1f : 0f);
    }

    /// <summary>The shared state behind handles.</summary>
    internal sealed class AddressableOp
    {
        internal object Result;
        internal AsyncOperationStatus Status;
        internal bool IsDone;
        internal Exception Exception;
        internal int RefCount = 1;
        internal string DebugName;
        internal Action<AddressableOp> Completed;
        internal Func<object> Work;
        internal TaskCompletionSource<object> Tcs;
        internal AsyncOperation Ticker;

        /// <summary>Runs the deferred work (if any) and completes.</summary>
        internal void Complete()
        {
            if (IsDone) return;
            if (Work != null)
            {
                Func<object> w = Work;
                Work = null;
                try
                {
                    Result = w();
                    Status = Result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
                    if (Result == null) Exception = new InvalidKeyException(DebugName);
                }
                catch (Exception e)
                {
                    Status = AsyncOperationStatus.Failed;
                    Exception = e;
                }
            }
            else if (Status == AsyncOperationStatus.None) Status = AsyncOperationStatus.Succeeded;
            IsDone = true;
            Tcs?.TrySetResult(Result);
            Action<AddressableOp> c = Completed;
            Completed = null;
            if (c != null)
            {
                foreach (Action<AddressableOp> a in c.GetInvocationList())
                {
                    try { a(this); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        internal static AddressableOp Immediate(string name, object result)
        {
            var op = new AddressableOp { DebugName = name, Result = result };
            if (result == null)
            {
                op.Status = AsyncOperationStatus.Failed;
                op.Exception = new InvalidKeyException(name);
                op.IsDone = true;
                Debug.LogError("Addressables: " + op.Exception.Message);
            }
            else op.Schedule();
            return op;
        }

        internal static AddressableOp Deferred(string name, Func<object> work)
        {
            var op = new AddressableOp { DebugName = name, Work = work };
            op.Schedule();
            return op;
        }

        void Schedule()
        {
            Ticker = AsyncOperation.Schedule(new AsyncOperation(), 1, null, Complete);
        }
    }

    public struct AsyncOperationHandle : IEnumerator, IEquatable<AsyncOperationHandle>
    {
        internal readonly AddressableOp m_Op;
        internal AsyncOperationHandle(AddressableOp op) { m_Op = op; }

        public bool IsValid() => m_Op != null && m_Op.RefCount > 0;
        public bool IsDone => m_Op == null || m_Op.IsDone;
        public AsyncOperationStatus Status => m_Op?.Status ?? AsyncOperationStatus.None;
        public object Result => m_Op?.Result;
        public Exception OperationException => m_Op?.Exception;
        public float PercentComplete => IsDone ? 1f : 0f;
        public string DebugName => m_Op?.DebugName;
        public Task<object> Task
        {
            get
            {
                if (m_Op == null) return System.Threading.Tasks.Task.FromResult<object>(null);
                m_Op.Tcs ??= new TaskCompletionSource<object>();
                if (m_Op.IsDone) m_Op.Tcs.TrySetResult(m_Op.Result);
                return m_Op.Tcs.Task;
            }
        }

        public object WaitForCompletion()
        {
            m_Op?.Complete();
            return Result;
        }

        public DownloadStatus GetDownloadStatus() => new DownloadStatus { IsDone = IsDone };

        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                if (m_Op == null) return;
                var self = this;
                if (m_Op.IsDone) { value?.Invoke(self); return; }
                m_Op.Completed += _ => value(self);
            }
            remove { }
        }

        public AsyncOperationHandle<T> Convert<T>() => new AsyncOperationHandle<T>(m_Op);

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }

        public bool Equals(AsyncOperationHandle other) => m_Op == other.m_Op;
        public override bool Equals(object obj) => obj is AsyncOperationHandle h && Equals(h);
        public override int GetHashCode() => m_Op?.GetHashCode() ?? 0;
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator, IEquatable<AsyncOperationHandle<TObject>>
    {
        internal readonly AddressableOp m_Op;
        internal AsyncOperationHandle(AddressableOp op) { m_Op = op; }

        public bool IsValid() => m_Op != null && m_Op.RefCount > 0;
        public bool IsDone => m_Op == null || m_Op.IsDone;
        public AsyncOperationStatus Status => m_Op?.Status ?? AsyncOperationStatus.None;
        public TObject Result => m_Op != null && m_Op.Result is TObject t ? t : default;
        public Exception OperationException => m_Op?.Exception;
        public float PercentComplete => IsDone ? 1f : 0f;
        public string DebugName => m_Op?.DebugName;

        public Task<TObject> Task
        {
            get
            {
                if (m_Op == null) return System.Threading.Tasks.Task.FromResult<TObject>(default);
                m_Op.Tcs ??= new TaskCompletionSource<object>();
                if (m_Op.IsDone) m_Op.Tcs.TrySetResult(m_Op.Result);
                return m_Op.Tcs.Task.ContinueWith(t => t.Result is TObject r ? r : default, TaskContinuationOptions.ExecuteSynchronously);
            }
        }

        public TObject WaitForCompletion()
        {
            m_Op?.Complete();
            return Result;
        }

        public DownloadStatus GetDownloadStatus() => new DownloadStatus { IsDone = IsDone };

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (m_Op == null) return;
                var self = this;
                if (m_Op.IsDone) { value?.Invoke(self); return; }
                m_Op.Completed += _ => value(self);
            }
            remove { }
        }

        public event Action<AsyncOperationHandle> CompletedTypeless
        {
            add
            {
                if (m_Op == null) return;
                var self = new AsyncOperationHandle(m_Op);
                if (m_Op.IsDone) { value?.Invoke(self); return; }
                m_Op.Completed += _ => value(self);
            }
            remove { }
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> h) => new AsyncOperationHandle(h.m_Op);

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }

        public bool Equals(AsyncOperationHandle<TObject> other) => m_Op == other.m_Op;
        public override bool Equals(object obj) => obj is AsyncOperationHandle<TObject> h && Equals(h);
        public override int GetHashCode() => m_Op?.GetHashCode() ?? 0;
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string InternalId { get; }
        string PrimaryKey { get; }
        Type ResourceType { get; }
    }

    internal sealed class KeyLocation : IResourceLocation
    {
        public string InternalId { get; set; }
        public string PrimaryKey { get; set; }
        public Type ResourceType { get; set; }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; internal set; }
        public AsyncOperation ActivateAsync() => AsyncOperation.Schedule(new AsyncOperation());
    }

    public struct InstantiationParameters
    {
        public Vector3 Position { get; }
        public Quaternion Rotation { get; }
        public Transform Parent { get; }
        public bool InstantiateInWorldPosition { get; }
        public bool SetPositionRotation { get; }

        public InstantiationParameters(Transform parent, bool instantiateInWorldSpace)
        {
            Position = Vector3.zero;
            Rotation = Quaternion.identity;
            Parent = parent;
            InstantiateInWorldPosition = instantiateInWorldSpace;
            SetPositionRotation = false;
        }

        public InstantiationParameters(Vector3 position, Quaternion rotation, Transform parent)
        {
            Position = position;
            Rotation = rotation;
            Parent = parent;
            InstantiateInWorldPosition = false;
            SetPositionRotation = true;
        }

        public TObject Instantiate<TObject>(TObject original) where TObject : Object
        {
            if (SetPositionRotation) return Object.Instantiate(original, Position, Rotation, Parent);
            return Parent != null ? Object.Instantiate(original, Parent, InstantiateInWorldPosition) : Object.Instantiate(original);
        }
    }
}

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        public static Action<AsyncOperationHandle, Exception> ExceptionHandler { get; set; }
    }
}

namespace UnityEngine.ResourceManagement.Exceptions
{
}

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public object Key { get; }
        public InvalidKeyException(object key) : base("Exception encountered in operation ... InvalidKeyException: No Location found for Key=" + key) { Key = key; }
    }

    [Serializable]
    public class AssetReference : IKeyEvaluator
    {
        [SerializeField] string m_AssetGUID = "";
        public AssetReference() { }
        public AssetReference(string guid) { m_AssetGUID = guid ?? ""; }
        public string AssetGUID => m_AssetGUID;
        public object RuntimeKey => m_AssetGUID;
        public bool RuntimeKeyIsValid() => !string.IsNullOrEmpty(m_AssetGUID);
        public AsyncOperationHandle<TObject> LoadAssetAsync<TObject>() => Addressables.LoadAssetAsync<TObject>(m_AssetGUID);
        public AsyncOperationHandle<GameObject> InstantiateAsync(Transform parent = null, bool instantiateInWorldSpace = false) => Addressables.InstantiateAsync(m_AssetGUID, parent, instantiateInWorldSpace);
        public void ReleaseAsset() { }
    }

    public interface IKeyEvaluator
    {
        object RuntimeKey { get; }
        bool RuntimeKeyIsValid();
    }

    public enum MergeMode
    {
        None = 0,
        UseFirst = 0,
        Union = 1,
        Intersection = 2,
    }

    public static class Addressables
    {
        static readonly Dictionary<object, AddressableOp> s_ByResult = new Dictionary<object, AddressableOp>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<GameObject> s_Instances = new HashSet<GameObject>();

        public static string RuntimePath => EngineLoop.AssetsDir;
        public static string BuildPath => EngineLoop.AssetsDir;
        public static string PlayerBuildDataPath => EngineLoop.AssetsDir;
        public static ResourceManager ResourceManager { get; } = new ResourceManager();

        static string KeyOf(object key) => key is IKeyEvaluator k ? k.RuntimeKey?.ToString() : key?.ToString();

        static AddressableOp Track(AddressableOp op)
        {
            if (op.Result != null) s_ByResult[op.Result] = op;
            else op.Completed += o => { if (o.Result != null) s_ByResult[o.Result] = o; };
            return op;
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string k = KeyOf(key);
            Object asset = Assets.Load(k, typeof(TObject) == typeof(object) ? null : typeof(TObject));
            object result = asset is TObject ? asset : (object)null;
            if (asset != null && result == null) Debug.LogError("Addressables: '" + k + "' is not a " + typeof(TObject).Name);
            return new AsyncOperationHandle<TObject>(Track(AddressableOp.Immediate(k, result)));
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(IResourceLocation location) => LoadAssetAsync<TObject>(location?.PrimaryKey);

        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(IEnumerable keys, Action<TObject> callback, MergeMode mode)
        {
            var list = new List<TObject>();
            foreach (object key in keys)
            {
                Object asset = Assets.Load(KeyOf(key), typeof(TObject));
                if (asset is TObject t) { list.Add(t); callback?.Invoke(t); }
            }
            return new AsyncOperationHandle<IList<TObject>>(AddressableOp.Immediate("LoadAssets", list));
        }

        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
            => LoadAssetsAsync(new[] { key }, callback, MergeMode.None);

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Transform parent = null, bool instantiateInWorldSpace = false, bool trackHandle = true)
            => Instantiate(key, new InstantiationParameters(parent, instantiateInWorldSpace));

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, Vector3 position, Quaternion rotation, Transform parent = null, bool trackHandle = true)
            => Instantiate(key, new InstantiationParameters(position, rotation, parent));

        public static AsyncOperationHandle<GameObject> InstantiateAsync(object key, InstantiationParameters instantiateParameters, bool trackHandle = true)
            => Instantiate(key, instantiateParameters);

        static AsyncOperationHandle<GameObject> Instantiate(object key, InstantiationParameters p)
        {
            string k = KeyOf(key);
            var prefab = Assets.Load(k, typeof(GameObject)) as GameObject;
            GameObject go = prefab != null ? p.Instantiate(prefab) : null;
            if (go != null) s_Instances.Add(go);
            return new AsyncOperationHandle<GameObject>(Track(AddressableOp.Immediate(k, go)));
        }

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            string k = KeyOf(key);
            var op = AddressableOp.Deferred(k, () => new SceneInstance { Scene = SceneManager.DoLoad(Assets.AssetName(k), loadMode) });
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneParameters loadSceneParameters, bool activateOnLoad = true, int priority = 100)
            => LoadSceneAsync(key, loadSceneParameters.loadSceneMode, activateOnLoad, priority);

        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(SceneInstance scene, bool autoReleaseHandle = true)
        {
            var op = AddressableOp.Deferred(scene.Scene.name, () => { SceneManager.DoUnload(scene.Scene.handle); return scene; });
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle handle, bool autoReleaseHandle = true)
            => handle.Result is SceneInstance si ? UnloadSceneAsync(si, autoReleaseHandle) : new AsyncOperationHandle<SceneInstance>(AddressableOp.Immediate("unload", null));

        public static AsyncOperationHandle<SceneInstance> UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle, bool autoReleaseHandle = true)
            => UnloadSceneAsync(handle.Result, autoReleaseHandle);

        public static void Release<TObject>(TObject obj)
        {
            if (obj == null) return;
            if (s_ByResult.TryGetValue(obj, out AddressableOp op))
            {
                op.RefCount--;
                if (op.RefCount <= 0) s_ByResult.Remove(obj);
            }
        }

        public static void Release(AsyncOperationHandle handle)
        {
            if (handle.m_Op == null) return;
            handle.m_Op.RefCount--;
            if (handle.m_Op.RefCount <= 0 && handle.m_Op.Result != null) s_ByResult.Remove(handle.m_Op.Result);
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => Release((AsyncOperationHandle)handle);

        public static bool ReleaseInstance(GameObject instance)
        {
            if (instance == null) return false;
            bool ours = s_Instances.Remove(instance);
            if (ours) Object.Destroy(instance);
            return ours;
        }

        public static bool ReleaseInstance(AsyncOperationHandle handle)
        {
            if (handle.Result is GameObject go) return ReleaseInstance(go);
            Release(handle);
            return false;
        }

        public static bool ReleaseInstance(AsyncOperationHandle<GameObject> handle) => ReleaseInstance(handle.Result);

        public static AsyncOperationHandle InitializeAsync() => new AsyncOperationHandle(AddressableOp.Immediate("Initialize", true));
        public static AsyncOperationHandle InitializeAsync(bool autoReleaseHandle) => InitializeAsync();

        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key) => new AsyncOperationHandle<long>(AddressableOp.Immediate("GetDownloadSize", 0L));

        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false) => new AsyncOperationHandle(AddressableOp.Immediate("DownloadDependencies", true));

        public static AsyncOperationHandle<List<string>> CheckForCatalogUpdates(bool autoReleaseHandle = true) => new AsyncOperationHandle<List<string>>(AddressableOp.Immediate("CheckForCatalogUpdates", new List<string>()));

        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object key, Type type = null)
        {
            string k = KeyOf(key);
            IList<IResourceLocation> list = new List<IResourceLocation> { new KeyLocation { InternalId = k, PrimaryKey = k, ResourceType = type ?? typeof(object) } };
            return new AsyncOperationHandle<IList<IResourceLocation>>(AddressableOp.Immediate(k, list));
        }

        public static void ClearDependencyCacheAsync(object key) { }
    }
}
