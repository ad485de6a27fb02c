namespace App
{
    /// <summary>
    /// One pad channel: its settings and profile key (Name), the short text on the pad picture and
    /// in the binding list (Label; a trailing arrow is drawn as an arrow), what it does
    /// (Description), and the pad button bits it sets (Flags, 0 for the analog channels).
    /// </summary>
    internal sealed class KeyDefinition
    {
        public Channel Code;
        public ushort Flags;
        public string Name;
        public string Label;
        public string Description;

        public KeyDefinition(Channel code, ushort flags, string name, string label, string description)
        {
            Code = code;
            Flags = flags;
            Name = name;
            Label = label;
            Description = description;
        }
    }

    /// <summary>A section of the binding list.</summary>
    internal sealed class KeyGroup
    {
        public string Title;
        public Channel[] Keys;
    }

    internal static class KeyTable
    {
        /// <summary>
        /// Indexed by (int)Code. Flags are the Xbox 360 button bits. Option0 feeds the right
        /// trigger and Option1 the left; steering is the left stick X.
        /// </summary>
        public static readonly KeyDefinition[] Definitions =
        {
            new KeyDefinition(Channel.Option0, 0, "Accelerate", "RT", "Accelerate"),
            new KeyDefinition(Channel.Option1, 0, "Brake", "LT", "Brake / reverse"),
            new KeyDefinition(Channel.Option2, 0, "SteerLeft", "LS\u2190", "Steer left"),
            new KeyDefinition(Channel.Option3, 0, "SteerRight", "LS\u2192", "Steer right"),
            new KeyDefinition(Channel.Option4, 0x1000, "ButtonA", "A", "A button"),
            new KeyDefinition(Channel.Option5, 0x2000, "ButtonB", "B", "B button"),
            new KeyDefinition(Channel.Option6, 0x4000, "ButtonX", "X", "X button"),
            new KeyDefinition(Channel.Option7, 0x8000, "ButtonY", "Y", "Y button"),
            new KeyDefinition(Channel.Option8, 0x0100, "LeftBumper", "LB", "Left bumper"),
            new KeyDefinition(Channel.Option9, 0x0200, "RightBumper", "RB", "Right bumper"),
            new KeyDefinition(Channel.Option10, 0x0010, "Start", "START", "Start / menu"),
            new KeyDefinition(Channel.Option11, 0x0020, "Back", "BACK", "Back / view"),
            new KeyDefinition(Channel.Option12, 0x0001, "DpadUp", "D\u2191", "D-pad up"),
            new KeyDefinition(Channel.Option13, 0x0002, "DpadDown", "D\u2193", "D-pad down"),
            new KeyDefinition(Channel.Option14, 0x0004, "DpadLeft", "D\u2190", "D-pad left"),
            new KeyDefinition(Channel.Option15, 0x0008, "DpadRight", "D\u2192", "D-pad right"),
            new KeyDefinition(Channel.Option16, 0, "LookLeft", "RS\u2190", "Right stick left"),
            new KeyDefinition(Channel.Option17, 0, "LookRight", "RS\u2192", "Right stick right"),
            new KeyDefinition(Channel.Option18, 0, "LookUp", "RS\u2191", "Right stick up"),
            new KeyDefinition(Channel.Option19, 0, "LookDown", "RS\u2193", "Right stick down"),
            new KeyDefinition(Channel.Option20, 0, "StickUp", "LS\u2191", "Left stick up"),
            new KeyDefinition(Channel.Option21, 0, "StickDown", "LS\u2193", "Left stick down"),
            new KeyDefinition(Channel.Option22, 0x0040, "LeftStickClick", "L3", "Left stick click"),
            new KeyDefinition(Channel.Option23, 0x0080, "RightStickClick", "R3", "Right stick click"),
            new KeyDefinition(Channel.Option24, 0x0400, "Guide", "HOME", "Guide button")
        };

        /// <summary>The sections of the binding list; every channel is in exactly one.</summary>
        public static readonly KeyGroup[] Groups =
        {
            new KeyGroup { Title = "Driving", Keys = new[] { Channel.Option0, Channel.Option1, Channel.Option2, Channel.Option3 } },
            new KeyGroup { Title = "Buttons", Keys = new[] { Channel.Option4, Channel.Option5, Channel.Option6, Channel.Option7, Channel.Option8, Channel.Option9, Channel.Option10, Channel.Option11, Channel.Option24 } },
            new KeyGroup { Title = "D-pad", Keys = new[] { Channel.Option12, Channel.Option13, Channel.Option14, Channel.Option15 } },
            new KeyGroup { Title = "Sticks", Keys = new[] { Channel.Option20, Channel.Option21, Channel.Option22, Channel.Option16, Channel.Option17, Channel.Option18, Channel.Option19, Channel.Option23 } }
        };

        public static KeyDefinition GetInfo(Channel channel)
        {
            return Definitions[(int)channel];
        }
    }
}
