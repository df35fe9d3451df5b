// Stand-in for Unity's UI (uGUI): layout groups, ContentSizeFitter and LayoutRebuilder.
// A layout group places its active children plainly, from its top-left corner inward by the
// padding, one after another with the spacing (a grid in cells); it does so in the frame's
// layout pass while enabled, when its size, settings or children (count, activity, sizes)
// changed, and whenever LayoutRebuilder asks. Children keep their own sizes (grid cells get
// cellSize).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the components that place their children.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        private RectOffset m_Padding = new RectOffset();

        /// <summary>Room kept free inside the edges.</summary>
        public RectOffset padding
        {
            get => m_Padding;
            set => m_Padding = value;
        }

        /// <summary>Places the children now.</summary>
        internal abstract void LayOut();

        /// <summary>The children that take part: active ones with a RectTransform.</summary>
        internal List<RectTransform> LaidOutChildren()
        {
            var list = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeSelf)
                    list.Add(child);
            }
            return list;
        }

        /// <summary>Puts a child's top-left corner at (x, y) measured right and down from this
        /// rect's top-left corner.</summary>
        internal static void Place(RectTransform child, float x, float y)
        {
            Vector2 size = child.rect.size;
            Vector2 pivot = child.pivot;
            child.anchorMin = new Vector2(0f, 1f);
            child.anchorMax = new Vector2(0f, 1f);
            child.sizeDelta = size;
            child.anchoredPosition = new Vector2(x + size.x * pivot.x, -(y + size.y * (1f - pivot.y)));
        }

        private int m_LastLayoutKey;
        private bool m_LaidOut;

        /// <summary>What the placing depends on: the group's size and settings and the children's
        /// count, activity and sizes (not their positions, which the code may animate).</summary>
        private int LayoutKey()
        {
            var hash = new System.HashCode();
            if (transform is RectTransform rt)
                hash.Add(rt.rect.size);
            hash.Add(padding.left);
            hash.Add(padding.right);
            hash.Add(padding.top);
            hash.Add(padding.bottom);
            AddSettings(ref hash);
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                hash.Add(child.gameObject.activeSelf);
                if (child is RectTransform crt)
                    hash.Add(crt.rect.size);
            }
            return hash.ToHashCode();
        }

        /// <summary>Adds the subclass's own settings to the layout key.</summary>
        internal abstract void AddSettings(ref System.HashCode hash);

        protected override void OnEnable()
        {
            base.OnEnable();
            m_LaidOut = false;
        }

        /// <summary>Once a frame, as the engine's layout pass: places the children again when
        /// something they depend on changed since the last time.</summary>
        protected virtual void LateUpdate()
        {
            int key = LayoutKey();
            if (m_LaidOut && key == m_LastLayoutKey)
                return;
            LayOut();
            m_LastLayoutKey = LayoutKey();
            m_LaidOut = true;
        }
    }

    /// <summary>Places children in one row or one column.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        /// <summary>Gap between two neighbours.</summary>
        public float spacing { get; set; }

        internal void LayOutAlong(bool horizontal)
        {
            float pos = horizontal ? padding.left : padding.top;
            foreach (var child in LaidOutChildren())
            {
                Vector2 size = child.rect.size;
                if (horizontal)
                {
                    Place(child, pos, padding.top);
                    pos += size.x + spacing;
                }
                else
                {
                    Place(child, padding.left, pos);
                    pos += size.y + spacing;
                }
            }
        }
    }

    /// <summary>Places children left to right.</summary>
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void LayOut() => LayOutAlong(true);
        internal override void AddSettings(ref System.HashCode hash) => hash.Add(spacing);
    }

    /// <summary>Places children top to bottom.</summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void LayOut() => LayOutAlong(false);
        internal override void AddSettings(ref System.HashCode hash) => hash.Add(spacing);
    }

    /// <summary>Places children in equal cells.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>How the count of columns or rows is chosen.</summary>
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        /// <summary>Which way cells are filled first.</summary>
        public enum Axis
        {
            Horizontal,
        }

        private int m_ConstraintCount = 2;

        /// <summary>Size of every cell.</summary>
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        /// <summary>Gap between cells, across and down.</summary>
        public Vector2 spacing { get; set; }

        /// <summary>How the count of columns or rows is chosen.</summary>
        public Constraint constraint { get; set; } = Constraint.Flexible;

        /// <summary>The fixed count of columns or rows (at least 1).</summary>
        public int constraintCount
        {
            get => m_ConstraintCount;
            set => m_ConstraintCount = Mathf.Max(1, value);
        }

        /// <summary>Which way cells are filled first.</summary>
        public Axis startAxis { get; set; } = Axis.Horizontal;

        internal override void AddSettings(ref System.HashCode hash)
        {
            hash.Add(cellSize);
            hash.Add(spacing);
            hash.Add(constraint);
            hash.Add(m_ConstraintCount);
            hash.Add(startAxis);
        }

        internal override void LayOut()
        {
            var children = LaidOutChildren();
            int n = children.Count;
            if (n == 0)
                return;
            Vector2 stride = cellSize + spacing;
            Vector2 inner = (transform is RectTransform rt ? rt.rect.size : Vector2.zero)
                - new Vector2(padding.left + padding.right, padding.top + padding.bottom);
            int columns, rows;
            switch (constraint)
            {
                case Constraint.FixedColumnCount:
                    columns = m_ConstraintCount;
                    rows = (n + columns - 1) / columns;
                    break;
                case Constraint.FixedRowCount:
                    rows = m_ConstraintCount;
                    columns = (n + rows - 1) / rows;
                    break;
                default:
                    columns = stride.x > 0f ? Mathf.Max(1, Mathf.FloorToInt((inner.x + spacing.x) / stride.x)) : n;
                    rows = stride.y > 0f ? Mathf.Max(1, Mathf.FloorToInt((inner.y + spacing.y) / stride.y)) : n;
                    break;
            }
            for (int i = 0; i < n; i++)
            {
                int col, row;
                if (startAxis == Axis.Horizontal)
                {
                    col = i % Mathf.Max(1, columns);
                    row = i / Mathf.Max(1, columns);
                }
                else
                {
                    row = i % Mathf.Max(1, rows);
                    col = i / Mathf.Max(1, rows);
                }
                var child = children[i];
                child.sizeDelta = cellSize;
                Place(child, padding.left + col * stride.x, padding.top + row * stride.y);
            }
        }
    }

    /// <summary>Resizes its rect to its content. A fitter has no fit mode set here, as one left
    /// unconstrained, so it leaves the size as it is.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
    }

    /// <summary>Runs layout at once instead of waiting for the frame's pass.</summary>
    public static class LayoutRebuilder
    {
        /// <summary>Lays out the rect and everything under it, innermost groups first, so a
        /// group sees its children's final sizes.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
                return;
            Rebuild(layoutRoot);
        }

        private static void Rebuild(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
                Rebuild(t.GetChild(i));
            foreach (var group in t.GetComponents<LayoutGroup>())
            {
                if (group.isActiveAndEnabled)
                    group.LayOut();
            }
        }
    }
}
