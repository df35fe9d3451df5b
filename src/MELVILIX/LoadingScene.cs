/*
 * Loading scene whose empty Update and OnDestroy skip the base, so its timers never tick and
 * leaving it doesn't reset TimeScale.
 */
using UnityEngine;

namespace MELVILIX
{
    public class LoadingScene : BaseScene
    {
        public LoadingScene() { }

        public override void Init()
        {
            base.Init();
        }
    
        public override void Update(float dt)
        {
        }

        public override void OnDestroy()
        {            
        }
    }
}
