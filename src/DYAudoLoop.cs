/*
 * Loops an AudioSource's clip by jumping playback back to StartTime just before the end, and
 * removes itself once the source plays a different clip.
 */
using UnityEngine;

public class DYAudoLoop : MonoBehaviour
{
    public AudioSource AudioSource;
    private float StartTime = 0.1f;
    private float m_Lenth = -1;
    private string AudioName = null;

    public void Init(AudioSource audioSource, string audioName)
    {
        AudioSource = audioSource;
        // For example, a 3 s clip gives m_Lenth 2.9, so playback jumps from 2.9 s back to 0.1 s.
        // Init must run before Update, because Update reads AudioSource without a null check.
        m_Lenth = AudioSource.clip.length - StartTime;
        AudioName = audioName;
    }

    private void Update()
    {
        if (AudioSource.isPlaying)
        {
            if (AudioSource.clip.name.Equals(AudioName))
            {
                if (AudioSource.time >= m_Lenth)
                {
                    AudioSource.time = StartTime;
                }
            }
            else
            {
                // A clip whose name differs means the source has been reused for another sound, so
                // this component removes only itself and leaves the source playing.
                Destroy(this);
            }
        }
    }
}
