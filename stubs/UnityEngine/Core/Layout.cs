// Stand-in for Unity's engine (UnityEngine): RectOffset and TextAnchor, the layout values that uGUI's
// layout groups and texts use.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;

        public RectOffset() { }

        public int left { get => m_Left; set => m_Left = value; }
        public int right { get => m_Right; set => m_Right = value; }
        public int top { get => m_Top; set => m_Top = value; }
        public int bottom { get => m_Bottom; set => m_Bottom = value; }

        public override string ToString() => $"RectOffset (l:{m_Left} r:{m_Right} t:{m_Top} b:{m_Bottom})";
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4,
        MiddleRight = 5,
    }
}
