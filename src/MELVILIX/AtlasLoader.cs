/*
 * Supplies sprite atlases to Unity on demand: while enabled it handles
 * SpriteAtlasManager.atlasRequested, loading through the app's resource manager when one exists
 * and otherwise from one configured Resources path.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;

namespace MELVILIX
{
    public class AtlasLoader : MonoBehaviour 
    {
        void OnEnable () 
        {
            SpriteAtlasManager.atlasRequested += RequestAtlas;
        }

        void OnDisable () 
        {
            SpriteAtlasManager.atlasRequested -= RequestAtlas;
        }

        /// <summary>
        /// The callback runs only when an atlas was found; the fallback branch loads the configured
        /// path whatever tag was requested.
        /// </summary>
        void RequestAtlas(string tag, System.Action<SpriteAtlas> callback)
        {
            if (Global.gApp != null && Global.gApp.gResMgr != null)
            {
                SpriteAtlas atlas = Global.gApp.gResMgr.LoadSpriteAtlas(ref tag, true);
                if (atlas != null)
                {
                    callback(atlas);
                }
            }
            else
            {
                String atlasPath = DYUICfg.AtlasPath; 
                SpriteAtlas atlas = Resources.Load<SpriteAtlas>(atlasPath);
                if (atlas != null)
                {
                    callback(atlas);
                }
            }
        }
    }
}
