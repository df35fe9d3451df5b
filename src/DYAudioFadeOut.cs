/*
 * Fades an AudioSource out linearly once SetAudio supplies it, then destroys both this component
 * and the source when the volume reaches zero. Until SetAudio is called, Update does nothing.
 */
using MELVILIX;
using UnityEngine;

/// <summary>
/// 淡出，然后销毁
/// </summary>
public class DYAudioFadeOut : MonoBehaviour
{
    private AudioSource m_AudioSource;
    
    private float m_FadeSpeed;

    public void SetAudio(AudioSource audioSource, float fadeSpeed)
    {
        m_AudioSource = audioSource;
        m_FadeSpeed = fadeSpeed;
    }

    private void Update()
    {
        if (m_AudioSource != null)
        {
            float volume = m_AudioSource.volume;
            // The volume drops at fadeSpeed units per second; for example, fadeSpeed 2 takes a
            // volume of 1 to 0 in half a second.
            volume -= Time.deltaTime * m_FadeSpeed;
            m_AudioSource.volume = volume;
            if (volume <= 0)
            {
                Global.gApp.gResMgr.DestroyObj(this);
                Global.gApp.gResMgr.DestroyObj(m_AudioSource);
                // Clearing the reference stops any further fading work after destruction has been
                // requested.
                m_AudioSource = null;
            }
        }
    }
}
