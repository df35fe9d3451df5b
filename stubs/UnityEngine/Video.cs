// Stand-in for Unity's engine (UnityEngine.Video, UnityEngine.Playables): VideoPlayer and
// PlayableDirector keep their state; playing runs on the frame clock for the clip's length and then
// stops (a director raises stopped). Nothing is decoded or shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        /// <summary>
        /// Clips are never read, so every clip reports this fixed length unless the code sets it,
        /// where Unity gives the clip's real duration.
        /// </summary>
        public double length { get; internal set; } = 5.0;
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        static readonly List<VideoPlayer> s_Playing = new List<VideoPlayer>();

        double m_Start = -1;
        double m_PausedAt = -1;

        public event EventHandler started;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool isPrepared { get; private set; }
        public bool isPlaying => m_Start >= 0 && m_PausedAt < 0;
        public double length => clip != null ? clip.length : 0.0;
        public double time
        {
            get => m_PausedAt >= 0 ? m_PausedAt : (m_Start >= 0 ? (Time.time - m_Start) * playbackSpeed : 0.0);
            set { if (m_PausedAt >= 0) m_PausedAt = value; else m_Start = Time.time - value / Math.Max(0.0001f, playbackSpeed); }
        }

        public void Prepare()
        {
            // Preparation finishes at once and raises no prepareCompleted event. In Unity, Prepare
            // works asynchronously and isPrepared turns true only when that event fires.
            isPrepared = true;
        }

        public void Play()
        {
            if (!isPrepared) Prepare();
            if (m_PausedAt >= 0) { m_Start = Time.time - m_PausedAt; m_PausedAt = -1; }
            else m_Start = Time.time;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            started?.Invoke(this);
        }

        public void Stop() { m_Start = -1; m_PausedAt = -1; s_Playing.Remove(this); }

        /// <summary>Ends or loops a clip when its length has passed (called once a frame by EngineLoop).</summary>
        internal static void TickAll()
        {
            foreach (VideoPlayer vp in s_Playing.ToArray())
            {
                if (vp == null) { s_Playing.Remove(vp); continue; }
                if (!vp.isPlaying || vp.length <= 0 || vp.time < vp.length) continue;
                if (vp.isLooping) vp.m_Start += vp.length / Math.Max(0.0001f, vp.playbackSpeed);
                else { vp.m_PausedAt = vp.length; s_Playing.Remove(vp); }
            }
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1,
    }

    public enum DirectorWrapMode
    {
        Hold = 0,
        Loop = 1,
    }

    public enum DirectorUpdateMode
    {
        DSPClock = 0,
        GameTime = 1,
        UnscaledGameTime = 2,
    }

    public interface IPlayableAsset
    {
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public virtual double duration => 1.0;
    }

    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> s_Playing = new List<PlayableDirector>();
        double m_Start = -1;
        double m_PausedAt = -1;

        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; }
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public double initialTime { get; set; }
        public double duration => playableAsset != null ? playableAsset.duration : 0.0;
        public PlayState state => m_Start >= 0 && m_PausedAt < 0 ? PlayState.Playing : PlayState.Paused;
        double Now => timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledTime : Time.time;
        public double time
        {
            get => m_PausedAt >= 0 ? m_PausedAt : (m_Start >= 0 ? Now - m_Start : initialTime);
            set { if (m_PausedAt >= 0 || m_Start < 0) m_PausedAt = value; else m_Start = Now - value; }
        }

        public void Stop() { m_Start = -1; m_PausedAt = -1; s_Playing.Remove(this); stopped?.Invoke(this); }

        internal static void TickAll()
        {
            foreach (PlayableDirector d in s_Playing.ToArray())
            {
                if (d == null) { s_Playing.Remove(d); continue; }
                if (d.state != PlayState.Playing || d.duration <= 0 || d.time < d.duration) continue;
                switch (d.extrapolationMode)
                {
                    case DirectorWrapMode.Loop: d.m_Start += d.duration; break;
                    case DirectorWrapMode.Hold: d.m_PausedAt = d.duration; s_Playing.Remove(d); break;
                    default: d.Stop(); break;
                }
            }
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A sprite atlas: sprites asked for by name are blank placeholder sprites of that name.</summary>
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            if (!m_Sprites.TryGetValue(name, out Sprite s) || s == null)
            {
                s = Sprite.Blank(name);
                m_Sprites[name] = s;
            }
            return s;
        }
    }

    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
