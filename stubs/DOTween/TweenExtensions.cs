// Stand-in for the DOTween tweening plug-in (DG.Tweening): controlling a tween once made.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.Kill(complete);
        }

        public static void Complete(this Tween t)
        {
            t?.CompleteNow();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t?.RestartNow(includeDelay);
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying && !t.isComplete;
        }
    }
}
