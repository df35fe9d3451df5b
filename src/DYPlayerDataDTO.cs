/// <summary>
/// Stores a name starting empty and a renameCount starting at zero.
/// </summary>
public class DYPlayerDataDTO : DYBaseDTO
{
    public string name;
    public int renameCount;

    public DYPlayerDataDTO()
    {
        name = "";
        renameCount = 0;

    }

    


}
