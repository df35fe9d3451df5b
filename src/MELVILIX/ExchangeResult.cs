/*
 * Outcome codes for an exchange: success or one of three failure kinds.
 */
namespace MELVILIX
{
    public enum ExchangeResult
    {
        Success = 1,
        RequireDiamond = 2,
        TableError = 3,
        DataError = 4
    }
}
