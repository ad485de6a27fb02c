using Localization;

namespace App.Controls
{
    // Button binding: device number, control number, limit and whether it is inverted;
    // ToString joins the fields with a separator.
    public struct ButtonBinding
    {
        public int Device;
        public int Control;
        public int Limit;
        public bool Inverted;

        public static ButtonBinding CreateDefault() {
            // Device -1 means no device is bound, the same value FindDeviceId returns for an
            // unplugged pad. Limit 65535 is the full default axis range.
            return new ButtonBinding(){Device = -1, Control = 0, Limit = 65535};
        }

        public override string ToString()
        {
            // Field order defines the text form: Device, Control, Limit, then Inverted as 1 or 0.
            return Device.ToString() + StringTable.GetText149() + Control.ToString() + StringTable.GetText149() + Limit.ToString()
                + StringTable.GetText149() + (Inverted ? 1 : 0).ToString();
        }
    }

    // Axis binding: device number, axis index and offset.
    public struct AxisBinding
    {
        public int Device;
        public int Index;
        public int Offset;

        public static AxisBinding CreateDefault() {
            return new AxisBinding(){Device = -1};
        }

        public override string ToString()
        {
            // Three fields in the order Device, Index, Offset.
            return Device.ToString() + StringTable.GetText149() + Index.ToString() + StringTable.GetText149() + Offset.ToString();
        }
    }
}
