/*
 * Input snapshot passed to the state machine's HandleInput, holding an order, a press-up flag and
 * two axis values; Clear resets every field to None, zero or false.
 */
using UnityEngine;

namespace MELVILIX
{
    public enum DYInputOrder
    {
        None,
        JUp,
        KUp
    }

    public class DYHeroInputData
    {
        public DYInputOrder Order { get; set; }
        public bool PressUp { get; set; }
        public float AxisX { get; set; }
        public float AxisY { get; set; }

        public void Clear()
        {
            Order = DYInputOrder.None;
            AxisX = 0f;
            AxisY = 0f;
            PressUp = false;
        }
    }
}
