using MELVILIX;
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// Image that doesn't have a texture given by the user.
    /// </summary>
    //空图片,防止点击事件穿透UI
    public class DYEmptyRaycast : MaskableGraphic
    {
        /// <summary>
        /// Turning off the legacy path makes Unity call the VertexHelper overload of OnPopulateMesh
        /// below.
        /// </summary>
        protected DYEmptyRaycast()
        {
            useLegacyMeshGeneration = false;
        }
        /// <summary>
        /// Nothing is drawn, but the graphic can still be a raycast target, so it catches clicks.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }
}
