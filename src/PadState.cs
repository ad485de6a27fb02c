/*
 * Holds one frame of raw joystick input, filled by Joystick.TryGetState, and answers queries about
 * axes, buttons and the hat switch. Buttons and hat directions share one input code space: 1..32
 * are bits of ButtonBits, and 101..104 are hat directions derived from the Pov angle.
 * PovDirections defines those codes, checks whether a code is in range and gives display names.
 */
using Localization;

namespace App
{
    // A snapshot of the live device state;
    // when IsValid is true, X..V are the raw values of the six axes, ButtonBits the button bit field, and Pov an angle in hundredths of a degree or -1.
    public struct JoystickState
    {
        /// <summary>
        /// False in the default value, so a state that was never read reports no pressed inputs.
        /// </summary>
        public bool IsValid;
        public int X, Y, Z;
        public int R, U, V;
        public uint ButtonBits;
        public int Pov;

        // Returns the current frame's value of an axis by index (0..5).
        public int GetAxis(int kind)
        {
            switch (kind)
            {
                case 0:
                    return X;
                case 1:
                    return Y;
                case 2:
                    return Z;
                case 3:
                    return R;
                case 4:
                    return U;
                case 5:
                    return V;
                default:
                    return 0;
            }
        }

        public void SetAxis(int kind, int val)
        {
            switch (kind)
            {
                default:
                    break;
                case 0:
                    X = val;
                    break;
                case 1:
                    Y = val;
                    break;
                case 2:
                    Z = val;
                    break;
                case 3:
                    R = val;
                    break;
                case 4:
                    U = val;
                    break;
                case 5:
                    V = val;
                    break;
            }
        }

        /// <summary>
        /// Code 0 and an invalid state are never pressed; button b tests bit b − 1, so b = 3 checks
        /// mask 4.
        /// </summary>
        public bool IsPressed(int b)
        {
            if (!IsValid || b == 0)
            {
                return false;
            }
            if (b >= 1 && b <= 32)
            {
                return (ButtonBits & (1u << (b - 1))) != 0u;
            }
            // A centred hat (−1) or an out-of-range angle means no hat direction is pressed.
            if (Pov < 0 || Pov > 36000)
            {
                return false;
            }
            // Each direction covers 135° around its axis, so diagonals count for two directions:
            // Pov 4500 matches both North (≤ 6750) and East (≥ 2250), and Pov 0 matches only
            // North. Any other code returns false.
            switch (b)
            {
                case PovDirections.PovNorth:
                    return Pov >= 29250 || Pov <= 6750;
                case PovDirections.PovEast:
                    return Pov >= 2250 && Pov <= 15750;
                case PovDirections.PovSouth:
                    return Pov >= 11250 && Pov <= 24750;
                case PovDirections.PovWest:
                    return Pov >= 20250 && Pov <= 33750;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns buttons 1..32 in ascending order, followed by the hat codes from North to West;
        /// an invalid state gives an empty list.
        /// </summary>
        public System.Collections.Generic.List<int> GetPressedButtons()
        {
            System.Collections.Generic.List<int> pressing = new System.Collections.Generic.List<int>();
            if (!IsValid)
            {
                return pressing;
            }
            for (int i = 1; i <= 32; i++)
            {
                if (IsPressed(i))
                {
                    pressing.Add(i);
                }
            }
            for (int p = PovDirections.PovNorth; p <= PovDirections.PovWest; p++)
            {
                if (IsPressed(p))
                {
                    pressing.Add(p);
                }
            }
            return pressing;
        }
    }

    // Button codes for the hat switch (POV), alongside the plain button numbers 1..32.
    public static class PovDirections
    {
        public const int PovNorth = 101;
        public const int PovEast = 102;
        public const int PovSouth = 103;
        public const int PovWest = 104;

        /// <summary>
        /// Accepts only 1..32 and 101..104; 0 and codes 33..100 are rejected.
        /// </summary>
        public static bool IsValidInput(int id)
        {
            return (id >= 1 && id <= 32) || (id >= PovDirections.PovNorth && id <= PovDirections.PovWest);
        }

        /// <summary>
        /// Indexes DirectionNames directly by id, so only 0..5 have entries; ids outside that
        /// range, including the hat codes 101..104, get the table's fallback text.
        /// </summary>
        public static string GetDirectionName(int id)
        {
            if (id < 0 || id >= PovDirections.DirectionNames.Length)
            {
                return StringTable.GetText170();
            }
            return DirectionNames[id];
        }

        public static readonly string[] DirectionNames =
        {
            StringTable.GetText14(), StringTable.GetText16(), StringTable.LoadString785(),
            StringTable.LoadString786(), StringTable.LoadString787(), StringTable.LoadString788()
        };
    }
}
