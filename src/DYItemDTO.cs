/// <summary>
/// Carries one item entry: an id, an amount, a type, three numeric and three string parameters, an
/// after value and a result flag. Every factory makes a new instance and runs Clear, so the id and
/// type start at -1 and the strings start empty, then fills in the values it was given.
/// </summary>
public class DYItemDTO : DYBaseDTO
{
    public int itemId;
    public double num;
    public int type;
    public double param1;
    public double param2;
    public double param3;
    public string paramStr1;
    public string paramStr2;
    public string paramStr3;
    public double after;
    public bool result = true;

    /// <summary>
    /// Resets every field except result, which keeps its current value (true on a new instance).
    /// </summary>
    public void Clear()
    {
        itemId = -1;
        num = 0;
        type = -1;
        param1 = 0;
        param2 = 0;
        param3 = 0;
        paramStr1 = string.Empty;
        paramStr2 = string.Empty;
        paramStr3 = string.Empty;
        after = 0;
    }

    public static DYItemDTO GetItemDto()
    {
        DYItemDTO aItemDTO = new DYItemDTO();
        aItemDTO.Clear();

        return aItemDTO;
    }

    /// <summary>
    /// Same as CreateItemDto, except that type may be left out, in which case it becomes 0 rather
    /// than staying at -1.
    /// </summary>
    public static DYItemDTO GetItemDto(int itemId, double num, int type = 0)
    {
        DYItemDTO aItemDTO = new DYItemDTO();
        aItemDTO.Clear();
        aItemDTO.itemId = itemId;
        aItemDTO.num = num;
        aItemDTO.type = type;

        return aItemDTO;
    }
    public static DYItemDTO CreateItemDto(int itemId, double num, int type)
    {
        DYItemDTO aItemDTO = new DYItemDTO();
        aItemDTO.Clear();
        aItemDTO.itemId = itemId;
        aItemDTO.num = num;
        aItemDTO.type = type;

        return aItemDTO;
    }
}
