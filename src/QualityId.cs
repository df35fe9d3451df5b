/// <summary>
/// Quality tiers 1-6. RankId.ToQuality and FromQuality map ranks to and from these, and
/// PribeLorConstVal.QuaTipsName is indexed by them.
/// </summary>
public class QualityId
{
    public const int white = 1;
    public const int green = 2;
    public const int blue = 3;
    public const int purple = 4;
    public const int orange = 5;
    public const int red = 6;
}
