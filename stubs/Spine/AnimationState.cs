// Stand-in for the Spine runtime (namespace Spine): the animation state of a skeleton, its track
// entries and events. Each track's entry counts the time it has played.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>An animation of a skeleton, by name and length in seconds.</summary>
    public class Animation
    {
        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }
        public float Duration { get; }
    }

    /// <summary>An event fired by an animation (named by the game, not read).</summary>
    public class Event
    {
    }

    /// <summary>One animation playing on one track.</summary>
    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        internal int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }

        /// <summary>Seconds this entry has played.</summary>
        public float TrackTime { get; set; }
    }

    /// <summary>The tracks of a skeleton and what plays on each.</summary>
    public class AnimationState
    {
        /// <summary>Length given to animations the skeleton data does not hold (a blank skeleton).</summary>
        internal const float DefaultDuration = 1f;

        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        private readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public float TimeScale { get; set; } = 1f;

        /// <summary>Plays the named animation on a track now, replacing what played there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, FindAnimation(animationName), loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        private Animation FindAnimation(string name)
        {
            name = name ?? string.Empty;
            if (!animations.TryGetValue(name, out var animation))
            {
                animation = new Animation(name, DefaultDuration);
                animations[name] = animation;
            }
            return animation;
        }

        /// <summary>Advances every track by delta seconds (times the state's scale).</summary>
        internal void Update(float delta)
        {
            foreach (var entry in tracks.Values)
            {
                entry.TrackTime += delta * TimeScale;
            }
        }
    }
}
