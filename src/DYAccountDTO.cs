/// <summary>
/// -1 means no login type has been recorded.
/// </summary>
public class DYAccountDTO : DYBaseDTO
{
    /// <summary>
    /// 账户类型 DYLoginConstVal
    /// </summary>
    public int LoginType = -1;
}
