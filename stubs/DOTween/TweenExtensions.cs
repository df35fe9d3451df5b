// Stand-in for the DOTween tweening plug-in (DG.Tweening): controlling a tween once made.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Plays a paused tween on from where it is.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = true;
            }
            return t;
        }
    }
}
