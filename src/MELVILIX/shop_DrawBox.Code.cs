/*
 * Holds the inspector-assigned nodes of one draw box: closed and open roots with plain and equip
 * variants, and the box art under each. DrawTenBoxUI toggles these roots and art nodes, parents
 * effects to them and shakes the closed root.
 */
namespace MELVILIX
{
    public partial class DrawTenBoxUI_Box : DYBaseResUI
    {
        #region AUTO

        #region Components

        /// <summary>
        /// Pairs a node's GameObject with its RectTransform; both are serialized so the prefab
        /// fills them in, and the getters only return those fields.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;

            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;

            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }
        }

        #endregion Components

        #region UIRoot

        /// <summary>
        /// Shown while the box is shut and hidden once it opens; the shake and the default closed
        /// effect both use it.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_Container m_closeNode;

        public RectTransform_Container closeNode { get { return this.m_closeNode; } }

        [UnityEngine.SerializeField]
        private RectTransform_Container m_closeEquipNode;

        public RectTransform_Container closeEquipNode { get { return this.m_closeEquipNode; } }

        [UnityEngine.SerializeField]
        private RectTransform_Container m_openNode;

        public RectTransform_Container openNode { get { return this.m_openNode; } }

        [UnityEngine.SerializeField]
        private RectTransform_Container m_openEquipNode;

        public RectTransform_Container openEquipNode { get { return this.m_openEquipNode; } }

        #endregion UIRoot

        #region closeNode

        /// <summary>
        /// Closed art shown for draw type 3; also the closed effect's parent for that type.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_Container m_box_close;

        public RectTransform_Container box_close { get { return this.m_box_close; } }

        #endregion closeNode

        #region closeEquipNode

        /// <summary>
        /// Closed art shown for draw type 1; also the closed effect's parent for that type.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_Container m_box_closeEquip;

        public RectTransform_Container box_closeEquip { get { return this.m_box_closeEquip; } }

        #endregion closeEquipNode

        #region openNode

        /// <summary>
        /// Open art for draw type 3; its position is also where each reward flight starts.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_Container m_box_open;

        public RectTransform_Container box_open { get { return this.m_box_open; } }

        #endregion openNode

        #region openEquipNode

        /// <summary>
        /// Open art for draw type 1.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_Container m_box_openEquip;

        public RectTransform_Container box_openEquip { get { return this.m_box_openEquip; } }

        #endregion openEquipNode

        #endregion AUTO
    }
}
