/*
 * Drives one vertical reel of a slot machine. InitChild clones a template child into stacked
 * copies placed m_ChildHeight apart, starting at m_StartY and going downward. StartRoll computes a
 * total scroll distance and speed, Update moves every copy down each frame and wraps copies that
 * pass the bottom back to the top, and the reel then eases back up by the springback amount. When
 * skip is set, StartRoll places the copies at their final offset at once and Update does nothing.
 * ResetPos, StartRoll and StopAllAnimator read m_ChildTsfs without a null check, so InitChild must
 * come first. RemoveChild destroys the copies and sets the list to null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MELVILIX
{
    public class SlotMachine : DYBaseResUI
    {
        public Transform m_ChildTsf;
        public float m_StartY;
        public float m_ChildHeight;
        public float m_SpringbackY;

        private float m_OverallHeight; //转轮子总高度
        private List<Transform> m_ChildTsfs = null;
        private int m_ChildCount;
        private Vector3 m_TmpPos = new Vector3(0f, 0f, 0f);
        private float m_CurRollY;       //当前转了多远
        private float m_MaxRollY;       //最大多远停止
        private float m_RollSpeed;      //转的速度
        private float m_CurSpringbackY; //当前回弹的距离
        private int m_CurRollIndex;     //圆筒播放的index;
        /// <summary>
        /// Multiplies m_OverallHeight in StartRoll, so each roll passes five full reel heights
        /// before the final offset.
        /// </summary>
        private int m_CylinderNumber = 5;//转的个数
        /// <summary>
        /// Set to the slot just below the last copy. For example, with start 0, height 100 and 5
        /// copies, the copies sit at 0, -100, -200, -300 and -400, and this value is -500.
        /// </summary>
        private float m_MinimumY = 0f;
        private bool m_IsSkip = false;   //是否跳过

        public void InitChild(int childCount)
        {
            m_CurRollIndex = 0;
            m_CurRollY = 0f;
            m_MaxRollY = 0f;
            m_RollSpeed = 0f;
            m_CurSpringbackY = 0f;
            m_ChildCount = childCount;
            m_OverallHeight = childCount * m_ChildHeight;
            // The template stays hidden; only its clones are shown.
            m_ChildTsf.gameObject.SetActive(false);
            m_ChildTsfs = new List<Transform>(childCount);
            for (int i = 0; i < childCount; ++i)
            {
                GameObject tmpobj = GameObject.Instantiate(m_ChildTsf.gameObject);
                m_ChildTsfs.Add(tmpobj.transform);
            }
            m_TmpPos.y = m_StartY;
            for (int i = 0; i < m_ChildTsfs.Count; ++i)
            {
                // worldPositionStays is false, so the localPosition set next is relative to this
                // reel.
                m_ChildTsfs[i].SetParent(gameObject.transform, false);
                m_ChildTsfs[i].gameObject.name = i.ToString();
                m_ChildTsfs[i].localPosition = m_TmpPos;
                m_ChildTsfs[i].localScale = Vector3.one;
                m_ChildTsfs[i].gameObject.SetActive(true);
                m_TmpPos.y -= m_ChildHeight;
                m_MinimumY = m_TmpPos.y;
            }
        }

        public void RemoveChild()
        {
            if (m_ChildTsfs == null) return;
            for (int i = 0; i < m_ChildTsfs.Count; ++i)
            {
                GameObject.Destroy(m_ChildTsfs[i].gameObject);
            }
            m_ChildTsfs.Clear();
            m_ChildTsfs = null;
        }

        public void ResetPos()
        {
            m_TmpPos.y = m_StartY;
            for (int i = 0; i < m_ChildTsfs.Count; ++i)
            {
                m_ChildTsfs[i].localPosition = m_TmpPos;
                m_TmpPos.y -= m_ChildHeight;
            }
        }

        public void StartRoll(int index, float time)
        {
            ResetPos();
            m_CurRollIndex = index;
            if (m_IsSkip == true)
            {
                // The shift in slots: index 0 gives 1, any other index gives m_ChildCount + 1 -
                // index. For example, with 5 children, index 2 gives 4.
                int index2 = m_CurRollIndex == 0 ? 1 : (m_ChildCount + 1 - m_CurRollIndex);
                for (int i = 0; i < m_ChildTsfs.Count; ++i)
                {
                    m_TmpPos.y = m_ChildTsfs[i].localPosition.y - index2 * m_ChildHeight;
                    if (m_TmpPos.y <= m_MinimumY)
                    {
                        // A copy pushed to or below m_MinimumY is moved back by its overshoot from
                        // m_StartY. With start 0, height 100 and 5 children, a copy at -300
                        // shifted by 4 slots reaches -700, which wraps to -200.
                        m_TmpPos.y = m_StartY - Mathf.Abs((m_TmpPos.y - m_MinimumY) / m_ChildHeight) * m_ChildHeight;
                    }
                    m_ChildTsfs[i].localPosition = m_TmpPos;
                }
            }
            else
            {
                int index2 = m_CurRollIndex == 0 ? 1 : (m_ChildCount + 1 - m_CurRollIndex);
                // Example with 5 children of height 100 (overall 500), index 2 (shift 4) and
                // springback 30: 500*5 + 400 + 30 = 2930. With time 2 the speed is 1465 per
                // second.
                m_MaxRollY = m_OverallHeight * m_CylinderNumber + index2 * m_ChildHeight + m_SpringbackY;
                m_CurRollY = 0f;
                m_RollSpeed = m_MaxRollY / time;
                // The reel overshoots by m_SpringbackY during the roll, and Update then moves it
                // back up by this same amount.
                m_CurSpringbackY = m_SpringbackY;
            }
        }

        public void Skip(bool isskip)
        {
            m_IsSkip = isskip;
        }

        private void Update()
        {
            // In skip mode the positions set in StartRoll are final, so no per-frame motion runs.
            if (m_IsSkip == true) return;
            if (m_CurRollY < m_MaxRollY)
            {
                float tmprollY = Time.deltaTime * m_RollSpeed;
                // Clamps the last step so m_CurRollY ends exactly at m_MaxRollY and the springback
                // phase can start.
                if (m_CurRollY + tmprollY > m_MaxRollY)
                {
                    tmprollY = m_MaxRollY - m_CurRollY;
                }
                m_CurRollY += tmprollY;

                for (int i = 0; i < m_ChildTsfs.Count; ++i)
                {
                    m_TmpPos.y = m_ChildTsfs[i].localPosition.y - tmprollY;
                    m_ChildTsfs[i].localPosition = m_TmpPos;
                    // Wraps when a copy falls within one slot of m_MinimumY, keeping its
                    // overshoot. With start 0, height 100 and min -500, a copy at -410 moves to
                    // 90.
                    if (m_ChildTsfs[i].localPosition.y <= m_MinimumY + m_ChildHeight)
                    {
                        m_TmpPos.y = m_StartY + m_ChildHeight - (m_MinimumY + m_ChildHeight - m_ChildTsfs[i].localPosition.y);
                        m_ChildTsfs[i].localPosition = m_TmpPos;
                    }
                }
            }
            else
            {
                if (m_CurSpringbackY > 0f)
                {
                    // t falls from 1 to 0 as the springback is used up, so the speed rises from
                    // 800 to 1000 per second.
                    float v = Mathf.Lerp(500f, 400f, m_CurSpringbackY / m_SpringbackY) * 2;
                    float sy = Time.deltaTime * v;
                    // Clamps the last step so the total upward move equals m_SpringbackY. The
                    // copies move up without wrapping.
                    if (m_CurSpringbackY - sy < 0)
                    {
                        sy = m_CurSpringbackY;
                    }
                    m_CurSpringbackY -= sy;
                    for (int i = 0; i < m_ChildTsfs.Count; ++i)
                    {
                        m_TmpPos.y = m_ChildTsfs[i].localPosition.y + sy;
                        m_ChildTsfs[i].localPosition = m_TmpPos;
                    }
                }
            }
        }

        public void StopAllAnimator()
        {
            for (int i = 0; i < m_ChildTsfs.Count; ++i)
            {
                Animator animator = m_ChildTsfs[i].GetComponent<Animator>();
                if (animator)
                {
                    animator.enabled = false;
                }
            }
        }

        public void PlayAllAnimator()
        {
            // Enables only the animator on the child at m_CurRollIndex; an index at or past
            // m_ChildCount is ignored.
            if (m_ChildTsfs == null || m_CurRollIndex >= m_ChildCount) return;
            Animator animator = m_ChildTsfs[m_CurRollIndex].GetComponent<Animator>();
            if (animator)
            {
                animator.enabled = true;
            }
        }

        public List<Transform> ChildTsfs()
        {
            // Returns the live list, not a copy; it is null before InitChild and after
            // RemoveChild.
            return m_ChildTsfs;
        }

        public int CurRollIndex()
        {
            return m_CurRollIndex;
        }
    }
}
