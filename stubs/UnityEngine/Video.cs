// Stand-in for Unity's engine (UnityEngine.Video, UnityEngine.Playables): VideoPlayer and
// PlayableDirector keep their state; playing runs on the frame clock for the clip's length and then
// raises loopPointReached / stopped. Nothing is decoded or shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1,
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4,
    }

    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3,
    }

    public enum VideoAspectRatio
    {
        NoScaling = 0,
        FitVertically = 1,
        FitHorizontally = 2,
        FitInside = 3,
        FitOutside = 4,
        Stretch = 5,
    }

    public sealed class VideoClip : Object
    {
        public double length { get; internal set; } = 5.0;
        public double frameRate { get; internal set; } = 30.0;
        public ulong frameCount => (ulong)(length * frameRate);
        public uint width { get; internal set; } = 720;
        public uint height { get; internal set; } = 1280;
        public string originalPath => name;
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        static readonly List<VideoPlayer> s_Playing = new List<VideoPlayer>();

        double m_Start = -1;
        double m_PausedAt = -1;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event EventHandler frameDropped;
        public event ErrorEventHandler errorReceived;
        public event EventHandler seekCompleted;
        public event FrameReadyEventHandler frameReady;
        public event TimeEventHandler clockResyncOccurred;

        public VideoSource source { get; set; }
        public VideoClip clip { get; set; }
        public string url { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public bool skipOnDrop { get; set; } = true;
        public bool sendFrameReadyEvents { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public float targetCameraAlpha { get; set; } = 1f;
        public VideoAspectRatio aspectRatio { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public Texture texture => targetTexture;
        public bool isPrepared { get; private set; }
        public bool isPaused => m_PausedAt >= 0;
        public bool isPlaying => m_Start >= 0 && m_PausedAt < 0;
        public bool canSetTime => true;
        public double length => clip != null ? clip.length : 0.0;
        public double frameRate => clip != null ? clip.frameRate : 30.0;
        public ulong frameCount => clip != null ? clip.frameCount : 0;
        public uint width => clip != null ? clip.width : 0;
        public uint height => clip != null ? clip.height : 0;
        public double time
        {
            get => m_PausedAt >= 0 ? m_PausedAt : (m_Start >= 0 ? (Time.time - m_Start) * playbackSpeed : 0.0);
            set { if (m_PausedAt >= 0) m_PausedAt = value; else m_Start = Time.time - value / Math.Max(0.0001f, playbackSpeed); }
        }
        public long frame { get => (long)(time * frameRate); set => time = value / frameRate; }

        public void Prepare()
        {
            isPrepared = true;
            prepareCompleted?.Invoke(this);
        }

        public void Play()
        {
            if (!isPrepared) Prepare();
            if (m_PausedAt >= 0) { m_Start = Time.time - m_PausedAt; m_PausedAt = -1; }
            else m_Start = Time.time;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            started?.Invoke(this);
        }

        public void Pause() { if (m_Start >= 0 && m_PausedAt < 0) m_PausedAt = time; }
        public void Stop() { m_Start = -1; m_PausedAt = -1; s_Playing.Remove(this); }
        public void StepForward() { }
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

        /// <summary>Raises loopPointReached when a clip's length has passed (called once a frame by EngineLoop).</summary>
        internal static void TickAll()
        {
            foreach (VideoPlayer vp in s_Playing.ToArray())
            {
                if (vp == null) { s_Playing.Remove(vp); continue; }
                if (!vp.isPlaying || vp.length <= 0 || vp.time < vp.length) continue;
                if (vp.isLooping) vp.m_Start += vp.length / Math.Max(0.0001f, vp.playbackSpeed);
                else { vp.m_PausedAt = vp.length; s_Playing.Remove(vp); }
                vp.loopPointReached?.Invoke(vp);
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
        None = 2,
    }

    public enum DirectorUpdateMode
    {
        DSPClock = 0,
        GameTime = 1,
        UnscaledGameTime = 2,
        Manual = 3,
    }

    public interface IPlayableAsset
    {
        double duration { get; }
    }

    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public virtual double duration => 1.0;
    }

    public struct PlayableGraph
    {
        public bool IsValid() => false;
    }

    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> s_Playing = new List<PlayableDirector>();
        double m_Start = -1;
        double m_PausedAt = -1;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; }
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; } = true;
        public double initialTime { get; set; }
        public PlayableGraph playableGraph => default;
        public double duration => playableAsset != null ? playableAsset.duration : 0.0;
        public PlayState state => m_Start >= 0 && m_PausedAt < 0 ? PlayState.Playing : PlayState.Paused;
        double Now => timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledTime : Time.time;
        public double time
        {
            get => m_PausedAt >= 0 ? m_PausedAt : (m_Start >= 0 ? Now - m_Start : initialTime);
            set { if (m_PausedAt >= 0 || m_Start < 0) m_PausedAt = value; else m_Start = Now - value; }
        }

        public void Play()
        {
            if (m_PausedAt >= 0) { m_Start = Now - m_PausedAt; m_PausedAt = -1; }
            else m_Start = Now - initialTime;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            played?.Invoke(this);
        }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Play(PlayableAsset asset, DirectorWrapMode mode) { extrapolationMode = mode; Play(asset); }
        public void Pause() { if (m_Start >= 0) { m_PausedAt = time; paused?.Invoke(this); } }
        public void Resume() => Play();
        public void Stop() { m_Start = -1; m_PausedAt = -1; s_Playing.Remove(this); stopped?.Invoke(this); }
        public void Evaluate() { }
        public void RebuildGraph() { }
        public void SetGenericBinding(Object key, Object value) { }
        public Object GetGenericBinding(Object key) => null;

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

        public bool isVariant => false;
        public string tag => name;
        public int spriteCount => m_Sprites.Count;
        public bool CanBindTo(Sprite sprite) => sprite != null;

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

        public int GetSprites(Sprite[] sprites)
        {
            int i = 0;
            foreach (Sprite s in m_Sprites.Values) { if (i >= sprites.Length) break; sprites[i++] = s; }
            return i;
        }

        public int GetSprites(Sprite[] sprites, string name)
        {
            if (sprites.Length == 0) return 0;
            sprites[0] = GetSprite(name);
            return 1;
        }
    }

    public static class SpriteAtlasManager
    {
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
        public static event Action<SpriteAtlas> atlasRegistered;

        /// <summary>Asks the registered handlers for the atlas of a tag (as the engine does for late-bound atlases).</summary>
        internal static SpriteAtlas Request(string tag)
        {
            SpriteAtlas found = null;
            atlasRequested?.Invoke(tag, a => { found = a; atlasRegistered?.Invoke(a); });
            return found;
        }
    }
}
