/*
 * ResMgr subclass that adds or overrides nothing, so it behaves exactly as ResMgr.
 */
namespace MELVILIX
{
    public class ResEditorMgr : ResMgr
    {
    }
}
