using System;
using System.Windows.Forms;

namespace App
{
    /// <summary>Names of the codes a channel can be bound to.</summary>
    internal static class KeyNames
    {
        /// <summary>Wheel turns bind as these codes, outside the 1-254 virtual-key range.</summary>
        public const int WheelUp = 4097;
        public const int WheelDown = 4098;

        private static readonly KeysConverter converter = new KeysConverter();

        public static string DescriptionOf(int code)
        {
            if (code == WheelUp)
                return "Wheel up";
            if (code == WheelDown)
                return "Wheel down";
            if (code > 0 && code < 255 && Enum.IsDefined(typeof(Keys), code))
                return converter.ConvertToString((Keys)code);
            return "Key " + code;
        }

        /// <summary>
        /// True for a virtual-key code that capture binds. F5-F9 stay with the mapping loop's
        /// hotkeys, and the generic Shift, Ctrl and Alt codes give way to their left and right
        /// codes, which are down at the same time.
        /// </summary>
        public static bool IsControlKey(int code)
        {
            if (code <= 0 || code >= 255 || !Enum.IsDefined(typeof(Keys), code))
                return false;
            if (code >= (int)Keys.F5 && code <= (int)Keys.F9)
                return false;
            return code != (int)Keys.ShiftKey && code != (int)Keys.ControlKey && code != (int)Keys.Menu;
        }
    }
}
