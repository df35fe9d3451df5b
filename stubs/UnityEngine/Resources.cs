// Stand-in for Unity's engine (UnityEngine): Resources, answered by the asset stand-in (see Assets.cs).

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Assets.Load(path, typeof(T)) as T;

    }
}
