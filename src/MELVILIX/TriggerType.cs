/*
 * Internal trigger kinds: by time 1, by wave end 2, by trigger 8.
 */
namespace MELVILIX
{
    internal enum TriggerType
    {
        TriggerByWaveEnd = 2,
        TriggerByTime = 1,
        TriggerByTrigger = 8,
    }
}
