// Stand-in for the DOTween tweening plug-in (DG.Tweening.Core.Easing): evaluates the easing curves
// with the usual easing equations.
namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const float BackOvershoot = 1.70158f;

        /// <summary>Eased progress for a linear progress t in [0, 1].</summary>
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.OutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
                case Ease.InBack: return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                default: return t;
            }
        }
    }
}
