/*
 * Reads joysticks through the legacy winmm joystick API using P/Invoke structs that must match the
 * native layouts. GetDevices asks for the device count, clamps it to 16 and builds a JoystickInfo
 * for each id through GetDeviceInfo. GetDeviceInfo keeps a device only if both the capability
 * query and a live position read through TryGetState succeed, then resolves its display name.
 * Every native call is wrapped so that errors become false, null, an empty list or −1 instead of
 * exceptions.
 */
using App.Controls;
using Localization;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace App
{
    // Wrapper for the winmm.dll joystick interface: lists the current devices, reads their capabilities and basic input state.
    //
    // The display name is taken, in order, from the built-in list, the product name registered in the registry (current user, then machine), the name the driver reports,
    // and last a name built from the vendor and product ids.
    internal static class Joystick
    {
        /// <summary>
        /// ReturnAll asks joyGetPosEx for all axes and buttons, and ReturnPovCts asks for the hat
        /// switch as a continuous angle in hundredths of a degree.
        /// </summary>
        private const uint ReturnAll = 255u;
        private const uint ReturnPovCts = 512u;
        /// <summary>
        /// Bits in JoyCaps.Caps that mark whether the Z, R, U and V axes exist.
        /// </summary>
        private const uint HasZ = 1u;
        private const uint HasR = 2u;
        private const uint HasU = 4u;
        private const uint HasV = 8u;

        [DllImport("winmm.dll", CharSet = CharSet.Unicode)]
        private static extern int joyGetDevCapsW(IntPtr uJoyID, ref JoyCaps pjc, int cbjc);

        /// <summary>
        /// Sequential layout of uint fields that mirrors the native position structure; reordering
        /// or resizing any field would corrupt what joyGetPosEx writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct JoyPosition
        {
            public uint Size;
            public uint Flags;
            public uint XPos;
            public uint YPos;
            public uint ZPos;
            public uint RPos;
            public uint UPos;
            public uint VPos;
            public uint Buttons;
            public uint ButtonNumber;
            public uint Pov;
            public uint Reserved1;
            public uint Reserved2;
        }

        [DllImport("winmm.dll")]
        private static extern int joyGetPosEx(int uJoyID, ref JoyPosition pji);

        [DllImport("winmm.dll")]
        private static extern int joyGetNumDevs();

        /// <summary>
        /// Mirrors the native Unicode capability structure, so the fixed lengths of the three
        /// string fields (32, 32 and 260 characters) must stay as they are for the struct size to
        /// match.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct JoyCaps
        {
            public ushort MfgId;
            public ushort ProductIdRaw;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string ProductName;
            public uint XMin, XMax, YMin, YMax, ZMin, ZMax;
            public uint ButtonCount;
            public uint PeriodMin;
            public uint PeriodMax;
            public uint RMin, RMax, UMin, UMax, VMin, VMax;
            public uint Caps;
            public uint MaxAxes;
            public uint AxisCount;
            public uint MaxButtons;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string RegistryKey;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string OemDriver;
        }

        // Reads the current device state; returns false when the device is not available.
        public static bool TryGetState(int devId, out JoystickState s)
        {
            s = default(JoystickState);
            // The native call checks Size, so it is set to the marshalled size before the call.
            JoyPosition position = new JoyPosition { Size = (uint)Marshal.SizeOf(typeof(JoyPosition)), Flags = ReturnAll | ReturnPovCts };
            try
            {
                // Any nonzero result code means the device is absent or unreadable.
                if (joyGetPosEx(devId, ref position) != 0)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            s.IsValid = true;
            s.X = (int)position.XPos;
            s.Y = (int)position.YPos;
            s.Z = (int)position.ZPos;
            s.R = (int)position.RPos;
            s.U = (int)position.UPos;
            s.V = (int)position.VPos;
            s.ButtonBits = position.Buttons;
            // Readings above 36000 are mapped to −1, which JoystickState.IsPressed treats as no
            // hat direction.
            s.Pov = position.Pov > 36000u ? -1 : (int)position.Pov;
            return true;
        }

        // Lists all current joysticks.
        public static List<JoystickInfo> GetDevices()
        {
            List<JoystickInfo> devices = new List<JoystickInfo>();
            int count;
            try
            {
                // A negative count becomes 0 and anything above 16 is capped at 16, so at most 16
                // ids are probed.
                count = Math.Min(16, Math.Max(0, joyGetNumDevs()));
            }
            catch (Exception)
            {
                return devices;
            }
            for (int i = 0; i < count; i++)
            {
                JoystickInfo device = GetDeviceInfo(i);
                // Skips devices that could not be opened and any vendor/product pair that
                // StatTables.IsSpecialCode flags.
                if (device != null && !StatTables.IsSpecialCode(device.ManufacturerId, device.ProductId))
                {
                    devices.Add(device);
                }
            }
            return devices;
        }

        // Device metadata (vendor and product ids, axis ranges); null when not connected.
        public static JoystickInfo GetDeviceInfo(int devId)
        {
            JoyCaps caps = default(JoyCaps);
            try
            {
                if (joyGetDevCapsW(new IntPtr(devId), ref caps, Marshal.SizeOf(typeof(JoyCaps))) != 0)
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            JoystickState probe;
            // A successful capability query alone is not enough; the device must also return a
            // position, or it is treated as not connected.
            if (!TryGetState(devId, out probe))
            {
                return null;
            }
            JoystickInfo info = new JoystickInfo
            {
                Id = devId,
                ManufacturerId = caps.MfgId,
                ProductId = caps.ProductIdRaw,
                ButtonCount = (int)caps.ButtonCount
            };
            // The uint bounds are cast to int; X and Y are always marked present, while Z through
            // V depend on the caps bits.
            info.AxisMin[0] = (int)caps.XMin;
            info.AxisMax[0] = (int)caps.XMax;
            info.AxisPresent[0] = true;
            info.AxisMin[1] = (int)caps.YMin;
            info.AxisMax[1] = (int)caps.YMax;
            info.AxisPresent[1] = true;
            info.AxisMin[2] = (int)caps.ZMin;
            info.AxisMax[2] = (int)caps.ZMax;
            info.AxisPresent[2] = (caps.Caps & HasZ) != 0;
            info.AxisMin[3] = (int)caps.RMin;
            info.AxisMax[3] = (int)caps.RMax;
            info.AxisPresent[3] = (caps.Caps & HasR) != 0;
            info.AxisMin[4] = (int)caps.UMin;
            info.AxisMax[4] = (int)caps.UMax;
            info.AxisPresent[4] = (caps.Caps & HasU) != 0;
            info.AxisMin[5] = (int)caps.VMin;
            info.AxisMax[5] = (int)caps.VMax;
            info.AxisPresent[5] = (caps.Caps & HasV) != 0;
            for (int i = 0; i < 6; i++)
            {
                // An empty or inverted range is replaced with 0..65535; for example, XMin 0 and
                // XMax 0 become 0..65535, so GetAxisRange returns 65535 instead of 1.
                if (info.AxisMax[i] <= info.AxisMin[i])
                {
                    info.AxisMin[i] = 0;
                    info.AxisMax[i] = 0xFFFF;
                }
            }
            info.ProductName = ResolveProductName(info.ManufacturerId, info.ProductId, caps.ProductName);
            return info;
        }

        private static string ResolveProductName(int vid, int pid, string oemProduct)
        {
            // A name from StatTables.LookupText takes priority over every other source.
            string known = StatTables.LookupText(vid, pid);
            if (known != null)
            {
                return known;
            }
            // The registry subkey path is built from the vendor and product ids, each formatted
            // with the table's format string using the invariant culture.
            string tag = StringTable.LoadString779() + vid.ToString(StringTable.GetText203(), CultureInfo.InvariantCulture) + StringTable.LoadString780() + pid.ToString(StringTable.GetText203(), CultureInfo.InvariantCulture);
            // Looks in the current-user hive first, then the machine hive; a missing key gives
            // null through the ?. operator, and registry errors are ignored so the search moves
            // on.
            foreach (RegistryKey hive in new RegistryKey[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                try
                {
                    using (RegistryKey key = hive.OpenSubKey(tag))
                    {
                        string productName = key?.GetValue(StringTable.LoadString781()) as string;
                        if (!string.IsNullOrWhiteSpace(productName))
                        {
                            return productName.Trim();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // The driver-reported name is used only if it is not blank and does not contain the
            // table's marker string, compared without regard to case.
            if (!string.IsNullOrWhiteSpace(oemProduct) && oemProduct.IndexOf(StringTable.LoadString782(), StringComparison.OrdinalIgnoreCase) < 0)
            {
                return oemProduct.Trim();
            }
            // The last fallback is a name built from both ids, so a device always gets a non-null
            // name.
            return StringTable.LoadString783() + vid.ToString(StringTable.GetText203(), CultureInfo.InvariantCulture) + StringTable.GetText204() + pid.ToString(StringTable.GetText203(), CultureInfo.InvariantCulture) + StringTable.LoadString784();
        }

        // Returns the device id for (vid, pid), or -1 once the device is unplugged.
        public static int FindDeviceId(int vid, int pid)
        {
            // Enumerates the devices again on every call and returns the id of the first device
            // whose vendor and product ids match.
            foreach (JoystickInfo device in GetDevices())
            {
                if (device.ManufacturerId == vid && device.ProductId == pid)
                {
                    return device.Id;
                }
            }
            return -1;
        }
    }
}
