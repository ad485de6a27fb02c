using System;

namespace App
{
    // A snapshot of joystick metadata: device id, vendor and product ids, display name, button count and axis ranges.
    internal sealed class JoystickInfo
    {
        public int Id;
        public int ManufacturerId;
        public int ProductId;
        public string ProductName;
        public int ButtonCount;

        // Lower and upper bounds of the six axes (X, Y, Z, R, U, V) and whether each is present.
        public int[] AxisMin = new int[6];
        public int[] AxisMax = new int[6];
        public bool[] AxisPresent = new bool[6];

        /// <summary>
        /// Never below 1, so callers can divide by it; equal or inverted bounds give 1. i must be
        /// 0..5.
        /// </summary>
        public int GetAxisRange(int i)
        {
            return Math.Max(1, AxisMax[i] - AxisMin[i]);
        }

        public override string ToString()
        {
            return ProductName;
        }
    }
}
