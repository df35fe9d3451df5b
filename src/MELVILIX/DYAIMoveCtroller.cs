/*
 * Empty subclass; all behavior comes from DYBaseMoveCtroller.
 */
namespace MELVILIX
{
    public class DYAIMoveCtroller : DYBaseMoveCtroller
    {

    }
}
