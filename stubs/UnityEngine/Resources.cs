// Stand-in for Unity's engine (UnityEngine): Resources, answered by the asset stand-in (see Assets.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Assets.Load(path, null);
        public static Object Load(string path, Type systemTypeInstance) => Assets.Load(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => Assets.Load(path, typeof(T)) as T;

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            return AsyncOperation.Schedule(req, 1, null, () => req.m_Asset = Assets.Load(path, type));
        }

        public static Object[] LoadAll(string path) => new Object[0];
        public static Object[] LoadAll(string path, Type systemTypeInstance) => new Object[0];
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];

        public static T GetBuiltinResource<T>(string path) where T : Object => Assets.Load(path, typeof(T)) as T;

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Schedule(new AsyncOperation());

        public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type);
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);
    }
}
