/// <summary>
/// Source tag for a reward, where 0 means no particular source.
/// </summary>
public class RewardSrc
{
    public const int None = 0;  //无
    public const int Campsite = 1; //厢房
}
