/// <summary>
/// GameScoreData starts at 0 in a new record.
/// </summary>
public class BriveVocoreDTO : DYBaseDTO
{
    public int GameScoreData; //大厅评分状态

    public BriveVocoreDTO()
    {
        GameScoreData = 0;
    }
}
