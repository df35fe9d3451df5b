using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Image shown as a sector of a circle. Showsegments is the sector's span in hundredths of a
    /// degree (36000 is the whole circle) and drives the radial fill.
    /// </summary>
    public class CircleImage : Image
    {
        private const int FullCircle = 36000;

        [SerializeField]
        private int m_Showsegments = FullCircle;

        public int Showsegments
        {
            get { return m_Showsegments; }
            set
            {
                m_Showsegments = Mathf.Clamp(value, 0, FullCircle);
                fillAmount = m_Showsegments / (float)FullCircle;
            }
        }
    }
}
