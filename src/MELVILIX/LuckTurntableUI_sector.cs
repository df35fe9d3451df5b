/*
 * One sector of a luck turntable, covering the arc between two progress fractions of the full
 * circle. Init stores the config item. Progress then chooses the jackpot or ordinary graphics by
 * Type, and sizes and rotates that CircleImage. GetRandomAngle and GetLastGetAngle read the bounds
 * that Progress stored, so Progress must run before them.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LuckTurntableUI_sector : DYBaseResUI
    {
        float m_LastProgress;   // 上一个区域的进度
        float m_Progress;
        public GameObject Light;

        [SerializeField]
        RectTransform_Container m_ordinarysector;
        [SerializeField]
        RectTransform_Image_Container m_ordinarysectorLight;
        [SerializeField]
        RectTransform_Container m_jackpotsector;
        [SerializeField]
        RectTransform_Image_Container m_jackpotsectorLight;

        public DYEvent_TurntableItemItem TurntableItemItem { get; private set; }
        public void Init(DYEvent_TurntableItemItem turntableItemItem)
        {
            TurntableItemItem = turntableItemItem;
        }

        public void Progress(float progress, float lastProgress)
        {
            m_LastProgress = lastProgress;
            m_Progress = progress;
            CircleImage circleImage;
            // Type 2 uses the ordinary sector graphics; any other type uses the jackpot graphics.
            if (TurntableItemItem.Type != 2)
            {
                Light = m_jackpotsectorLight.gameObject;
                circleImage = m_jackpotsector.gameObject.GetComponent<CircleImage>();
            }
            else
            {
                Light = m_ordinarysectorLight.gameObject;
                circleImage = m_ordinarysector.gameObject.GetComponent<CircleImage>();
            }
            // The segment count is the arc in degrees times 100, rounded up. For example, progress
            // 0.25 and last 0.1 give 0.15*360*100 = 5400.
            circleImage.Showsegments = Mathf.CeilToInt((m_Progress - lastProgress) * 360 * 100);
            // Rotate is relative to the current rotation, so calling Progress again on the same
            // sector adds another m_Progress*360 degrees.
            circleImage.rectTransform.Rotate(Vector3.back * m_Progress * 360);
            circleImage.gameObject.SetActive(true);
        }

        public float GetRandomAngle()
        {
            // The random angle is drawn inside the sector with a margin. For example, last 0.1 and
            // progress 0.25 give an arc of 54; a factor of 0.2 gives a margin of 10.8, so the
            // result lies in [46.8, 79.2].
            float temp = (m_Progress - m_LastProgress) * 360;
            temp = temp * UnityEngine.Random.Range(0.2f, 0.7f);
            temp = UnityEngine.Random.Range(m_LastProgress * 360 + temp, m_Progress * 360 - temp);
            return temp;
        }
        public float GetLastGetAngle()
        {
            // This is the sector's start angle in degrees, taken from the lower progress bound.
            return m_LastProgress * 360;
        }

        public RectTransform_Container ordinarysector { get { return m_ordinarysector; } }
        public RectTransform_Image_Container ordinarysectorLight { get { return m_ordinarysectorLight; } }
        public RectTransform_Container jackpotsector { get { return m_jackpotsector; } }
        public RectTransform_Image_Container jackpotsectorLight { get { return m_jackpotsectorLight; } }
    }
}
