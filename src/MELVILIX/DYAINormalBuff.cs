/*
 * AI buff with no behaviour of its own; the factory falls back to it for AI buff types that have
 * no dedicated class.
 */
namespace MELVILIX
{
    public class DYAINormalBuff : DYAIBaseBuff
    {
    }
}
