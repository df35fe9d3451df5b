// Stand-in for the DOTween tweening plug-in's UI module (DG.Tweening.DOTweenModuleUI): tweens on
// uGUI graphics and RectTransforms.
using DG.Tweening.Plugins.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.anchoredPosition,
                x => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(x.x), Mathf.Round(x.y)) : x,
                endValue, duration, Lerps.Vector2, (a, b) => new Vector2(a.x + b.x, a.y + b.y), target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return DOTween.Make(() => target.fillAmount, x => target.fillAmount = x, endValue, duration,
                Lerps.Float, (a, b) => a + b, target);
        }

        /// <summary>Tweens the alpha of the graphic's color.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color.a, x =>
            {
                var c = target.color;
                c.a = x;
                target.color = c;
            }, endValue, duration, Lerps.Float, (a, b) => a + b, target);
        }
    }
}
