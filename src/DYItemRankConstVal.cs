/// <summary>
/// Item rank codes as const ints: 1 for normal, 2 for S.
/// </summary>
public class DYItemRankConstVal
{
    public const int Rank_General = 1;  // normal
    public const int Rank_S = 2;    // S
}
