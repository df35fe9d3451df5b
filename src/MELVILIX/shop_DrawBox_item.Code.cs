/*
 * Gives a reward card its Show node, set in the inspector. DrawTenBoxUI places the item card under
 * Show and activates the node when that card's turn in the reveal comes.
 */
namespace MELVILIX
{
    public partial class DrawTenBoxUI_item : DYBaseResUI
    {
        #region AUTO

        #region Components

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

        [UnityEngine.SerializeField]
        private RectTransform_Container m_Show;

        public RectTransform_Container Show { get { return this.m_Show; } }

        #endregion UIRoot

        #endregion AUTO
    }
}
