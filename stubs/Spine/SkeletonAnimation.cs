// Stand-in for the Spine Unity runtime (namespace Spine.Unity): the component that plays a skeleton
// animation on a GameObject. Its AnimationState advances once a frame of the engine loop, by
// Time.deltaTime times its timeScale, while the component is enabled and active.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        private static readonly List<SkeletonAnimation> Playing = new List<SkeletonAnimation>();
        private static bool subscribed;

        /// <summary>Speed of this component's animation, on top of AnimationState.TimeScale.</summary>
        public float timeScale = 1f;

        private AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new AnimationState();
                    Register(this);
                }
                return state;
            }
        }

        private static void Register(SkeletonAnimation animation)
        {
            if (!subscribed)
            {
                subscribed = true;
                EngineLoop.Tickers += Tick;
            }
            Playing.Add(animation);
        }

        private void OnDestroy()
        {
            Playing.Remove(this);
        }

        private static void Tick()
        {
            foreach (var animation in Playing.ToArray())
            {
                if (animation == null)
                {
                    Playing.Remove(animation);
                    continue;
                }
                if (animation.enabled && animation.gameObject.activeInHierarchy)
                {
                    animation.state.Update(Time.deltaTime * animation.timeScale);
                }
            }
        }
    }
}
