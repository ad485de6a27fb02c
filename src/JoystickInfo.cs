using System;

namespace App
{
    // 游戏手柄的元数据快照：设备编号、厂商/产品标识、显示名、按键数与各轴范围。
    internal sealed class JoystickInfo
    {
        public int Id;
        public int ManufacturerId;
        public int ProductId;
        public string ProductName;
        public int ButtonCount;

        // 六轴（X、Y、Z、R、U、V）的取值下界、上界及是否存在。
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
