// Stand-in for Unity's Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement.*):
// loads go to the asset stand-in (Assets.cs). A load is resolved at once (a key that cannot be had fails
// at once); a successful handle becomes done on the next frame of the EngineLoop or at WaitForCompletion,
// and then runs its Completed callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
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
            AsyncOperation.Schedule(new AsyncOperation(), 1, null, Complete);
        }
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator, IEquatable<AsyncOperationHandle<TObject>>
    {
        internal readonly AddressableOp m_Op;
        internal AsyncOperationHandle(AddressableOp op) { m_Op = op; }

        public bool IsDone => m_Op == null || m_Op.IsDone;
        public AsyncOperationStatus Status => m_Op?.Status ?? AsyncOperationStatus.None;
        public TObject Result => m_Op != null && m_Op.Result is TObject t ? t : default;

        public TObject WaitForCompletion()
        {
            m_Op?.Complete();
            return Result;
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }

        public bool Equals(AsyncOperationHandle<TObject> other) => m_Op == other.m_Op;
        public override bool Equals(object obj) => obj is AsyncOperationHandle<TObject> h && Equals(h);
        public override int GetHashCode() => m_Op?.GetHashCode() ?? 0;
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; internal set; }
    }
}

namespace UnityEngine.AddressableAssets
{
    public class InvalidKeyException : Exception
    {
        public object Key { get; }
        public InvalidKeyException(object key) : base("Exception encountered in operation ... InvalidKeyException: No Location found for Key=" + key) { Key = key; }
    }

    public interface IKeyEvaluator
    {
        object RuntimeKey { get; }
    }

    public static class Addressables
    {
        static readonly Dictionary<object, AddressableOp> s_ByResult = new Dictionary<object, AddressableOp>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<GameObject> s_Instances = new HashSet<GameObject>();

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

        /// <summary>
        /// activateOnLoad and priority are not used: the deferred work loads the scene either way.
        /// In Addressables, a false activateOnLoad keeps the scene inactive until its
        /// SceneInstance's ActivateAsync is called.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            string k = KeyOf(key);
            var op = AddressableOp.Deferred(k, () => new SceneInstance { Scene = SceneManager.DoLoad(Assets.AssetName(k), loadMode) });
            return new AsyncOperationHandle<SceneInstance>(op);
        }

        /// <summary>
        /// Each load makes its own op with a count of one, and Track puts it over any earlier entry
        /// for the same cached object. So one Release removes the entry however many loads came
        /// before. An object never tracked is ignored without a message, where Addressables logs
        /// that it was not aware of it.
        /// </summary>
        public static void Release<TObject>(TObject obj)
        {
            if (obj == null) return;
            if (s_ByResult.TryGetValue(obj, out AddressableOp op))
            {
                op.RefCount--;
                if (op.RefCount <= 0) s_ByResult.Remove(obj);
            }
        }

        public static bool ReleaseInstance(GameObject instance)
        {
            if (instance == null) return false;
            bool ours = s_Instances.Remove(instance);
            if (ours) Object.Destroy(instance);
            return ours;
        }

    }
}
