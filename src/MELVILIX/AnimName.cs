/*
 * Collects animation name strings as constants, so every use of a name shares one spelling instead
 * of repeating the literal.
 */
namespace MELVILIX
{
    public class AnimName
    {
        public const string Idle = "idle";
        public const string Idle02 = "idle2";
        public const string Run = "run";
        public const string Run2 = "run2";
        public const string Skill01 = "skill01";
        public const string Skill03 = "skill03";
        public const string Skill0302 = "skill03_2";
    }
}
