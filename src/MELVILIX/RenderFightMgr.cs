/*
 * Fight renderer that keeps RenderMgr's empty Init and OnDestroy unchanged.
 */
namespace MELVILIX
{
    public class RenderFightMgr : RenderMgr
    {

    }
}
