// Stand-in for the DOTween plug-in's animation component (DG.Tweening.DOTweenAnimation and its base
// DG.Tweening.Core.ABSAnimationComponent): a tween set up on a GameObject in the editor. Here it
// is a timed tween of its duration, delay and loops, targeting its GameObject, made on Awake (or
// on first use) and played at once when autoPlay is set. A Fade (a prefab's file sets it) tweens the
// alpha of the object's Image to endValueFloat; any other kind only keeps time.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        /// <summary>The tween this component made.</summary>
        public Tween tween;

        public abstract void DOPlay();
        public abstract void DOPause();
        public abstract void DORestart();
        public abstract void DOComplete();
    }
}

namespace DG.Tweening
{
    /// <summary>What a DOTweenAnimation animates.</summary>
    public enum DOTweenAnimationType
    {
        None,
        Fade,
    }

    public class DOTweenAnimation : DG.Tweening.Core.ABSAnimationComponent
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve;
        public int loops = 1;
        public bool autoPlay = true;
        public bool autoKill;
        public DOTweenAnimationType animationType;
        public float endValueFloat;

        /// <summary>A tween that only keeps time (the component's animated value is the editor's).</summary>
        private sealed class TimedTween : Tween
        {
            internal override void Render(float position, int loopIndex, bool isLastFrame) { }
        }

        private void Awake()
        {
            CreateTween();
        }

        private void OnDestroy()
        {
            if (tween != null && tween.active)
            {
                tween.Kill(false);
            }
            tween = null;
        }

        private void CreateTween()
        {
            if (tween != null && tween.active)
            {
                return;
            }
            Tween t = animationType == DOTweenAnimationType.Fade
                ? GetComponent<Image>().DOFade(endValueFloat, duration)
                : new TimedTween { duration = duration };
            t.target = gameObject;
            t.SetDelay(delay).SetLoops(loops).SetEase(easeType);
            if (easeCurve != null)
            {
                t.SetEase(easeCurve);
            }
            t.autoKill = autoKill;
            t.isPlaying = autoPlay;
            if (t is TimedTween) TweenManager.Add(t);
            tween = t;
        }

        public override void DOPlay()
        {
            CreateTween();
            tween.isPlaying = true;
        }

        public override void DOPause()
        {
            CreateTween();
            tween.isPlaying = false;
        }

        public override void DORestart()
        {
            CreateTween();
            tween.RestartNow(true);
        }

        public override void DOComplete()
        {
            CreateTween();
            tween.CompleteNow();
        }
    }
}
