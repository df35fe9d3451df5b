/*
 * Inspector-bound parts of the ten-box window: background, box area, close button and two pooling
 * containers that clone the box and reward card templates. Each container's GetInstance reuses a
 * cached clone or instantiates the template, then places the clone beside the template with the
 * same local transform. CacheInstance and CacheInstanceList hide clones and queue them for reuse.
 */
namespace MELVILIX
{
    public partial class DrawTenBoxUI : DYBaseUI
    {
        #region AUTO

        #region Components

        /// <summary>
        /// Wraps the box template together with a queue of reusable clones.
        /// </summary>
        [System.Serializable]
        public class RectTransform_DrawTenBoxUI_Box_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;

            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;

            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }

            [UnityEngine.SerializeField]
            private DrawTenBoxUI_Box m_Box;

            public DrawTenBoxUI_Box Box { get { return m_Box; } }
            /// <summary>
            /// Null until the first CacheInstance; it may hold clones that were destroyed
            /// afterwards, which GetInstance skips.
            /// </summary>
            private System.Collections.Generic.Queue<DrawTenBoxUI_Box> mCachedInstances;

            /// <summary>
            /// Dequeues until it finds a clone that still exists or the queue runs empty.
            /// Equals(null) is true for a destroyed Unity object, so the check after the loop also
            /// catches a destroyed last entry and instantiates a fresh clone.
            /// </summary>
            public DrawTenBoxUI_Box GetInstance()
            {
                DrawTenBoxUI_Box result = null;
                if (mCachedInstances != null)
                {
                    // The condition is tested before the first dequeue, so a non-empty queue is
                    // always read at least once.
                    for (; (result == null || result.Equals(null)) && mCachedInstances.Count > 0; result = mCachedInstances.Dequeue()) ;
                }
                if (result == null || result.Equals(null))
                {
                    result = UnityEngine.GameObject.Instantiate(m_Box);
                }

                var srcTfm = m_Box.transform;
                var dstTfm = result.transform;
                // Each clone goes right after the template, so clones taken later sit before
                // earlier ones; callers that need creation order move the clone themselves, as
                // DrawTenBoxUI does with SetAsLastSibling. Active state is left alone: a reused
                // clone stays hidden from CacheInstance, and a new one copies the template's.
                dstTfm.SetParent(srcTfm.parent);
                dstTfm.localPosition = srcTfm.localPosition;
                dstTfm.localRotation = srcTfm.localRotation;
                dstTfm.localScale = srcTfm.localScale;
                dstTfm.SetSiblingIndex(srcTfm.GetSiblingIndex() + 1); //NOTE: 最后再设置是否显示比较好点，某些节点的显示会依赖兄弟节点的顺序

                return result;
            }

            /// <summary>
            /// Returns false and changes nothing for null, destroyed or already queued instances;
            /// otherwise it hides the instance and queues it. The duplicate check walks the whole
            /// queue.
            /// </summary>
            public bool CacheInstance(DrawTenBoxUI_Box instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new System.Collections.Generic.Queue<DrawTenBoxUI_Box>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides the container's own node, caches each listed clone and then empties the
            /// caller's list, including entries that CacheInstance refused.
            /// </summary>
            public void CacheInstanceList(System.Collections.Generic.List<DrawTenBoxUI_Box> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    this.CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Same pooling logic as the box container, applied to the reward card template.
        /// </summary>
        [System.Serializable]
        public class RectTransform_DrawTenBoxUI_item_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;

            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;

            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }

            [UnityEngine.SerializeField]
            private DrawTenBoxUI_item m_item;

            public DrawTenBoxUI_item item { get { return m_item; } }
            private System.Collections.Generic.Queue<DrawTenBoxUI_item> mCachedInstances;

            public DrawTenBoxUI_item GetInstance()
            {
                DrawTenBoxUI_item result = null;
                if (mCachedInstances != null)
                {
                    for (; (result == null || result.Equals(null)) && mCachedInstances.Count > 0; result = mCachedInstances.Dequeue()) ;
                }
                if (result == null || result.Equals(null))
                {
                    result = UnityEngine.GameObject.Instantiate(m_item);
                }

                var srcTfm = m_item.transform;
                var dstTfm = result.transform;
                dstTfm.SetParent(srcTfm.parent);
                dstTfm.localPosition = srcTfm.localPosition;
                dstTfm.localRotation = srcTfm.localRotation;
                dstTfm.localScale = srcTfm.localScale;
                dstTfm.SetSiblingIndex(srcTfm.GetSiblingIndex() + 1); //NOTE: 最后再设置是否显示比较好点，某些节点的显示会依赖兄弟节点的顺序

                return result;
            }

            public bool CacheInstance(DrawTenBoxUI_item instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }

                if (mCachedInstances == null)
                {
                    mCachedInstances = new System.Collections.Generic.Queue<DrawTenBoxUI_item>();
                }

                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(System.Collections.Generic.List<DrawTenBoxUI_item> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    this.CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Node with a Button and an Image; used for the close button.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;

            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;

            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Button m_button;

            public UnityEngine.UI.Button button { get { return m_button; } }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Image m_image;

            public UnityEngine.UI.Image image { get { return m_image; } }
        }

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

        /// <summary>
        /// Node with an Image; used for the background.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [UnityEngine.SerializeField]
            private UnityEngine.GameObject m_GameObject;

            public UnityEngine.GameObject gameObject { get { return m_GameObject; } }

            [UnityEngine.SerializeField]
            private UnityEngine.RectTransform m_rectTransform;

            public UnityEngine.RectTransform rectTransform { get { return m_rectTransform; } }

            [UnityEngine.SerializeField]
            private UnityEngine.UI.Image m_image;

            public UnityEngine.UI.Image image { get { return m_image; } }
        }

        #endregion Components

        #region UIRoot

        [UnityEngine.SerializeField]
        private RectTransform_Image_Container m_Bg;

        public RectTransform_Image_Container Bg { get { return this.m_Bg; } }

        #endregion UIRoot

        #region Canvas

        [UnityEngine.SerializeField]
        private RectTransform_Container m_BoxNode;

        public RectTransform_Container BoxNode { get { return this.m_BoxNode; } }

        #endregion Canvas

        #region BoxNode

        /// <summary>
        /// Box template and pool; every box in DrawTenBoxUI comes from here.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_DrawTenBoxUI_Box_Container m_Box;

        public RectTransform_DrawTenBoxUI_Box_Container Box { get { return this.m_Box; } }

        #endregion BoxNode

        #region item

        /// <summary>
        /// Card template and pool; the template itself is hidden once all cards are cloned.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_DrawTenBoxUI_item_Container m_item;

        public RectTransform_DrawTenBoxUI_item_Container item { get { return this.m_item; } }

        #endregion item

        #region CloseNode

        /// <summary>
        /// Close button; its click is routed to TouchClose.
        /// </summary>
        [UnityEngine.SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;

        public RectTransform_Button_Image_Container btn_close { get { return this.m_btn_close; } }

        #endregion CloseNode

        #endregion AUTO
    }
}
