// Stand-in for Unity's engine (UnityEngine), kept here only because the UI stand-in needs these
// and the engine stand-in does not have them yet: RectOffset (a layout group's padding) and
// TextAnchor (a Text's alignment). To move to stubs/UnityEngine once it has them.
namespace UnityEngine
{
    /// <summary>Four edge distances in pixels.</summary>
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    /// <summary>Where text sits inside its rect.</summary>
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
