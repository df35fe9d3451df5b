/*
 * Contract for a manager that sets up activities through one initialisation call.
 */
namespace MELVILIX.DataMgr
{
    public interface IActivityMgr
    {
        void InitActivity();
    }
}
