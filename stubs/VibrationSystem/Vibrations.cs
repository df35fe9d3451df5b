// Stand-in for the Shining vibration plug-in (Shining.VibrationSystem): short haptic pulses. There
// is no vibration motor here; each pulse is counted.

namespace Shining.VibrationSystem
{
    public class Vibrations
    {
        public static readonly Vibrations instance = new Vibrations();

        /// <summary>Pulses given so far.</summary>
        internal int pulses;

        /// <summary>A 30 ms pulse.</summary>
        public void Vibrate30ms()
        {
            pulses++;
        }
    }
}
