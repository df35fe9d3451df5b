/*
 * Event argument contract that reports how many arguments it carries.
 */
namespace MELVILIX
{
    public interface IEventArgs
    {
        int GetArgCount();
    }
}
