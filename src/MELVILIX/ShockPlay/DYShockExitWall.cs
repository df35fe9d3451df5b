using UnityEngine;

namespace MELVILIX.ShockPlay 
{ 
    /// <summary>
    /// 通关出口处的遮挡墙
    /// </summary>
    public class DYShockExitWall : DYElementObj
    {
    }
}
