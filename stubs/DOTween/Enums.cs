// Stand-in for the DOTween tweening plug-in (DG.Tweening): the enums and delegates the game names.
namespace DG.Tweening
{
    /// <summary>Easing curves, evaluated by <see cref="DG.Tweening.Core.Easing.EaseManager"/>.</summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        OutQuint,
        InBack,
    }

    /// <summary>How DORotate reaches its end angles.</summary>
    public enum RotateMode
    {
        /// <summary>Shortest way, never beyond 360 degrees.</summary>
        Fast,
        /// <summary>The euler angles move straight to the given values, whole turns included.</summary>
        FastBeyond360,
    }

    public delegate void TweenCallback();
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>Which frame time a tween runs on: Time.deltaTime, or Time.unscaledDeltaTime.</summary>
    internal enum UpdateClock
    {
        Scaled,
        Unscaled,
    }
}
