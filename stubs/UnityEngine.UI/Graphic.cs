// Stand-in for Unity's UI (uGUI): Graphic, MaskableGraphic and VertexHelper.
// Nothing is drawn; a graphic keeps its color, material and raycast flag.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of every visible UI element. Holds what the code sets and reads.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;
        private bool m_RaycastTarget = true;
        private Material m_Material;

        /// <summary>Tint of the element (white by default).</summary>
        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>Whether a pointer over this element is caught by it.</summary>
        public virtual bool raycastTarget
        {
            get => m_RaycastTarget;
            set => m_RaycastTarget = value;
        }

        /// <summary>The material set by the code; null means the default UI material.</summary>
        public virtual Material material
        {
            get => m_Material;
            set => m_Material = value;
        }

        /// <summary>The RectTransform this element sits on.</summary>
        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>When false, OnPopulateMesh(VertexHelper) is the overload used to build the mesh.</summary>
        protected bool useLegacyMeshGeneration { get; set; } = true;

        /// <summary>Fills the vertex list for this element. Nothing is rendered here, so the base
        /// leaves the list empty.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    /// <summary>A Graphic that a mask may clip.</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>Collects the vertices of one UI mesh (never rendered here).</summary>
    public class VertexHelper
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        private readonly List<int> m_Indices = new List<int>();

        /// <summary>Drops every vertex and triangle.</summary>
        public void Clear()
        {
            m_Positions.Clear();
            m_Indices.Clear();
        }
    }
}
