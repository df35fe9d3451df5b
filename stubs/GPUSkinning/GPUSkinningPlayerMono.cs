// Stand-in for the GPU skinning plug-in's player component (GPUSkinningPlayerMono, global
// namespace), with the calls the game added to it: it plays a named clip from a normalized time,
// and its time advances only when the game ticks it (MUpdate) by the given dt, or by the
// unscaled frame time while it ignores the time scale.
using UnityEngine;

public class GPUSkinningPlayerMono : MonoBehaviour
{
    /// <summary>Length of a clip in seconds (a blank model's clips have this length).</summary>
    private const float ClipLength = 1f;

    private bool initialized;
    private string clipName;
    private float normalizedTime;
    private float speed = 1f;
    private bool ignoreTimeScale;
    private bool shadowVisible = true;

    public void Init()
    {
        initialized = true;
    }

    /// <summary>Called when the model is (re)spawned: starts from the beginning.</summary>
    public void Born()
    {
        if (!initialized)
        {
            Init();
        }
        normalizedTime = 0f;
        speed = 1f;
    }

    /// <summary>Plays the named clip from the given normalized time (0..1).</summary>
    public void PlayAnim(string animName, float normalize)
    {
        clipName = animName;
        normalizedTime = normalize - Mathf.Floor(normalize);
    }

    public void SetSpeed(float value)
    {
        speed = value;
    }

    public void SetIngoreTimeScale(bool ignore)
    {
        ignoreTimeScale = ignore;
    }

    public void ShadowViewStateChanged(bool showView)
    {
        shadowVisible = showView;
    }

    /// <summary>Advances the playing clip; clips loop.</summary>
    public void MUpdate(float dt)
    {
        if (!enabled || clipName == null)
        {
            return;
        }
        float step = (ignoreTimeScale ? Time.unscaledDeltaTime : dt) * speed / ClipLength;
        normalizedTime += step;
        normalizedTime -= Mathf.Floor(normalizedTime);
    }
}
