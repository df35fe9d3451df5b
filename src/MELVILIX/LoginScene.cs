/*
 * Login scene whose CacheAndOpenUI is empty and whose OnDestroy skips the base, so cameras and
 * TimeScale are left untouched on exit.
 */
using UnityEngine;


namespace MELVILIX
{
    public class LoginScene : BaseScene
    {
        public LoginScene() { }
        public override void Init()
        {
            base.Init();
        }
        public void CacheAndOpenUI()
        {
        }
        public override void OnDestroy()
        {

        }
    }
}
