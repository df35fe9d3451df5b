using System;

namespace MELVILIX
{
    /// <summary>
    /// Number helpers. Ids and counts come out of the tables as float or double; IDDoubleToInt and
    /// IDFloatToInt round them to the nearest whole number, so 1000.9999 reads as 1001.
    /// </summary>
    public static class EZMath
    {
        public const double DoubleEpsilon = 0.000001d;

        public static int IDDoubleToInt(this double val)
        {
            return (int)Math.Round(val, MidpointRounding.AwayFromZero);
        }

        public static int IDFloatToInt(this float val)
        {
            return (int)Math.Round(val, MidpointRounding.AwayFromZero);
        }

        public static float DoubleToFloat(double val)
        {
            return (float)val;
        }

        public static bool DoubleEquals(double a, double b)
        {
            return Math.Abs(a - b) < DoubleEpsilon;
        }

        /// <summary>
        /// Seconds as "mm:ss", e.g. 75 gives "01:15".
        /// </summary>
        public static string FormateTimeMMSS(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
        }
    }
}
