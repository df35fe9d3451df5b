/*
 * Holds shared layer indices, icon scale factors and named string values.
 */
using System;

namespace MELVILIX
{
    public class GameConstVal
    {
        public class Layer
        {
            /// <summary>
            /// Index 5 matches Unity's built-in UI layer.
            /// </summary>
            public const int UI = 5;
            public const int Hero = 10;
        }

        /// <summary>
        /// Three scale factors for role icons, all above 1, with the plain one the largest and the
        /// small one the lowest.
        /// </summary>
        public const float EquipRoleIconScale = 1.6f;
        public const float EquipRoleIconScaleBig = 1.1f;
        public const float EquipRoleIconScaleSmall = 1.05f;

        /// <summary>
        /// These strings are static fields that are neither const nor readonly, so any code can
        /// reassign them at runtime and every reader then sees the new value.
        /// </summary>
        public static String EmepyStr = "";

        public static String Horizontal = "Horizontal";
        public static String Vertical = "Vertical";
        public static String ZMWave_AudioVolum = "audio_volum";
        public static String ZMWave_BGMVolum = "bgm_volum";
        public static String FirstEnterGame = "first_game";
        public static String PassVersionType = "pass_version_type";
        public static string Nation = "nation";
        public static string MailVersionKey = "version";
        public static string Target = "target";
        public static string VersionA = "A";
        public static string VersionB = "B";
        public static string ShowBossEnd = "showbossend";
        public static string ShowBoss = "showboss";
        public static string ShowBossEnd_Tuwei = "showbossend_tuwei";
        public static string ShowBoss_Tuwei = "showboss_tuwei";
        public static string Show = "show";
        public static string Run = "run";
        public static string GameScore = "gamescore";

        public static string FirstEnterShockGame = "first_shock_game";
        public static string ShowPassEffect = "showpasseffect";

    }
}
