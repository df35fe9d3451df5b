/*
 * Audio categories as numeric codes spaced by ten, plus a separate unpause entry.
 */
namespace MELVILIX
{
    public enum DYAudioType
    {
        DYGunAudio = 10,
        DYBulletAudio = 20,
        DYPropAudio = 30,
        DYUIAudio = 40,
        DYHitted = 50,
        DYEffect = 60,
        DYUnPauseAudio = 1001
    }
}
