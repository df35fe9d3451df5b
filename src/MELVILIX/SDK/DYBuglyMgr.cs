/*
 * Only logs that this init step was reached; it starts nothing.
 */
using UnityEngine;
namespace MELVILIX.SDK
{
    public class DYBuglyMgr
    {
        public void InitSucess()
        {
            Global.Log("SDK_  ======DYBuglyMgr===InitSucess========");
        }

    }
}
