/// <summary>
/// Holds a single GameScoreData integer that starts at 0.
/// </summary>
public class GameScoreDTO : DYBaseDTO
{
    public int GameScoreData; //大厅评分状态

    public GameScoreDTO()
    {
        GameScoreData = 0;
    }
}
