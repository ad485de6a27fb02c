/*
 * Defines four built-in key layouts, each a KeyProfile whose Bindings table holds a primary and a
 * secondary key code per Channel, and answers lookups over them. The layouts are built once into
 * the static Layouts array: each Create*Layout method hands a list of bind calls to CreateLayout,
 * which writes them into the new profile's table. FindLayout picks a layout by case-insensitive
 * name, and BuildBindings takes that match's cloned table and then rewrites a few channels
 * depending on which layout was named.
 */
using System;

namespace App
{
    public static class KeyLayouts
    {
        /// <summary>
        /// Returns null when no layout matches or when the title is exactly GetText181, the compact
        /// layout's name, so that layout never yields a table here. Otherwise it takes
        /// KeyProfile.CloneTable of the match and applies overrides. The override tests use ==,
        /// which is case-sensitive, so a title FindLayout matched only by ignoring case gets the
        /// clone unchanged. Example: for GetText183, Option10 becomes 27 (Escape) with 9 (Tab), and
        /// Option19 becomes 98 (NumPad2) with 0.
        /// </summary>
        public static int[][] BuildBindings(string title)
        {
            KeyProfile profile;
            BindingMap map;
            // The assignment to profile sits inside the condition, and && short-circuits, so the
            // GetText181 comparison runs only when a layout was found.
            map.Bindings = (profile = FindLayout(title)) != null && title != Localization.StringTable.GetText181() ? KeyProfile.CloneTable(profile.Bindings) : null;
            if (map.Bindings != null)
            {
                if (title == Localization.StringTable.GetText182())
                {
                    // Option9 keeps its base value 67. Code 77 moves from Option11's primary to
                    // Option10's secondary, and Option11 is left with 9 alone.
                    SetBinding(Channel.Option9, 67, 0, ref map);
                    SetBinding(Channel.Option10, 27, 77, ref map);
                    SetBinding(Channel.Option11, 9, 0, ref map);
                }
                else if (title == Localization.StringTable.GetText183())
                {
                    // Code 69 moves from Option19's secondary to Option9, and Option11's 9/77 pair
                    // is replaced by 67 alone.
                    SetBinding(Channel.Option9, 69, 0, ref map);
                    SetBinding(Channel.Option10, 27, 9, ref map);
                    SetBinding(Channel.Option11, 67, 0, ref map);
                    SetBinding(Channel.Option19, 98, 0, ref map);
                }
                else if (title == Localization.StringTable.GetText184())
                {
                    // Code 76 moves from Option19's secondary to Option9, and 77 moves from
                    // Option11 to Option10's secondary.
                    SetBinding(Channel.Option9, 76, 0, ref map);
                    SetBinding(Channel.Option10, 27, 77, ref map);
                    SetBinding(Channel.Option11, 67, 0, ref map);
                    SetBinding(Channel.Option19, 98, 0, ref map);
                }
            }
            return map.Bindings;
        }

        /// <summary>
        /// Index 0 is the CreateWasdLayout profile. Every layout sets IsDefault to true, so array
        /// position is the only thing that singles this one out.
        /// </summary>
        public static KeyProfile GetDefaultLayout()
        {
            return KeyLayouts.Layouts[0];
        }

        /// <summary>
        /// Order matters: GetDefaultLayout reads index 0, and FindLayout returns the first match in
        /// this order.
        /// </summary>
        public static readonly KeyProfile[] Layouts = new KeyProfile[]
        {
            KeyLayouts.CreateWasdLayout(),
            KeyLayouts.CreateAltLayout(),
            KeyLayouts.CreateArrowLayout(),
            KeyLayouts.CreateCompactLayout()
        };

        public const string ForzaHorizonPcTitle = "Forza Horizon (PC)";
        public const string NfsHeatUnboundTitle = "NFS Heat / Unbound";
        public const string NfsMostWanted2005Title = "NFS Most Wanted 2005 / Carbon";
        public const string OriginalV1LayoutTitle = "Original v1.0 layout";
        /// <summary>
        /// These are the same numbers used in the layout tables, e.g. 160 (LeftShift) on Option8 in
        /// the WASD layout and 13 (Enter) as Option4's secondary in all four.
        /// </summary>
        public const int LeftMouse = 1;
        public const int RightMouse = 2;
        public const int Backspace = 8;
        public const int Tab = 9;
        public const int Enter = 13;
        public const int Escape = 27;
        public const int Space = 32;
        public const int Left = 37;
        public const int Up = 38;
        public const int Right = 39;
        public const int Down = 40;
        public const int LeftShift = 160;
        public const int LeftControl = 162;
        public const int NumPad2 = 98;
        public const int NumPad4 = 100;
        public const int NumPad6 = 102;
        public const int NumPad8 = 104;

        /// <summary>
        /// This is a linear scan with OrdinalIgnoreCase. By string.Equals rules, a null title
        /// matches only a layout whose ProfileName is null.
        /// </summary>
        public static KeyProfile FindLayout(string title)
        {
            foreach (KeyProfile layout in KeyLayouts.Layouts)
            {
                if (string.Equals(layout.ProfileName, title, StringComparison.OrdinalIgnoreCase))
                {
                    return layout;
                }
            }
            return null;
        }

        /// <summary>
        /// The delegate passed to fill closes over layout, and each call overwrites both slots of
        /// one channel's row, so a later call for the same channel wins. The table must already
        /// have a two-slot row at every channel index used. None of the four layouts binds Option20
        /// or Option21, so those rows keep whatever KeyProfile set up.
        /// </summary>
        private static KeyProfile CreateLayout(string title, string notes, Action<Action<Channel, int, int>> fill)
        {
            var layout = new KeyProfile
            {
                ProfileName = title,
                Notes = notes,
                IsDefault = true
            };
            fill.Invoke(delegate(Channel channel, int primary, int secondary)
            {
                layout.Bindings[(int)channel][0] = primary;
                layout.Bindings[(int)channel][1] = secondary;
            });
            return layout;
        }

        /// <summary>
        /// This is Layouts[0], so GetDefaultLayout returns it.
        /// </summary>
        private static KeyProfile CreateWasdLayout()
        {
            return KeyLayouts.CreateLayout(
                Localization.StringTable.GetText182(),
                Localization.StringTable.GetText185(),
                delegate(Action<Channel, int, int> bind)
                {
                    bind(Channel.Option0, 87, 1);
                    bind(Channel.Option1, 83, 2);
                    bind(Channel.Option2, 65, 0);
                    bind(Channel.Option3, 68, 0);
                    bind(Channel.Option4, 32, 13);
                    bind(Channel.Option5, 69, 8);
                    bind(Channel.Option6, 81, 0);
                    bind(Channel.Option7, 82, 0);
                    bind(Channel.Option8, 160, 0);
                    bind(Channel.Option9, 67, 0);
                    bind(Channel.Option10, 27, 0);
                    bind(Channel.Option11, 77, 9);
                    bind(Channel.Option12, 38, 0);
                    bind(Channel.Option13, 40, 0);
                    bind(Channel.Option14, 37, 0);
                    bind(Channel.Option15, 39, 0);
                    bind(Channel.Option16, 74, 0);
                    bind(Channel.Option17, 76, 0);
                    bind(Channel.Option18, 73, 0);
                    bind(Channel.Option19, 75, 0);
                    bind(Channel.Option22, 71, 0);
                    bind(Channel.Option23, 72, 0);
                }
            );
        }

        /// <summary>
        /// It differs from the WASD layout in Option5 through Option8 and swaps Option11's keys to
        /// 9 then 77. It also uses 100/102/104 (NumPad4/6/8) for Option16 to Option18, with 98
        /// (NumPad2) plus 69 on Option19.
        /// </summary>
        private static KeyProfile CreateAltLayout()
        {
            return KeyLayouts.CreateLayout(
                Localization.StringTable.GetText183(),
                Localization.StringTable.GetText186(),
                delegate(Action<Channel, int, int> bind)
                {
                    bind(Channel.Option0, 87, 1);
                    bind(Channel.Option1, 83, 2);
                    bind(Channel.Option2, 65, 0);
                    bind(Channel.Option3, 68, 0);
                    bind(Channel.Option4, 32, 13);
                    bind(Channel.Option5, 79, 8);
                    bind(Channel.Option6, 76, 0);
                    bind(Channel.Option7, 82, 0);
                    bind(Channel.Option8, 81, 0);
                    bind(Channel.Option9, 67, 0);
                    bind(Channel.Option10, 27, 0);
                    bind(Channel.Option11, 9, 77);
                    bind(Channel.Option12, 38, 0);
                    bind(Channel.Option13, 40, 0);
                    bind(Channel.Option14, 37, 0);
                    bind(Channel.Option15, 39, 0);
                    bind(Channel.Option16, 100, 0);
                    bind(Channel.Option17, 102, 0);
                    bind(Channel.Option18, 104, 0);
                    bind(Channel.Option19, 98, 69);
                    bind(Channel.Option22, 72, 0);
                    bind(Channel.Option23, 71, 0);
                }
            );
        }

        /// <summary>
        /// Compared with the WASD layout, the Option0 to Option3 and Option12 to Option15 groups
        /// trade codes: arrow codes 38/40/37/39 drive Option0 to Option3, and 87/83/65/68 drive
        /// Option12 to Option15.
        /// </summary>
        private static KeyProfile CreateArrowLayout()
        {
            return KeyLayouts.CreateLayout(
                Localization.StringTable.GetText184(),
                Localization.StringTable.GetText187(),
                delegate(Action<Channel, int, int> bind)
                {
                    bind(Channel.Option0, 38, 1);
                    bind(Channel.Option1, 40, 2);
                    bind(Channel.Option2, 37, 0);
                    bind(Channel.Option3, 39, 0);
                    bind(Channel.Option4, 32, 13);
                    bind(Channel.Option5, 160, 8);
                    bind(Channel.Option6, 162, 0);
                    bind(Channel.Option7, 82, 0);
                    bind(Channel.Option8, 81, 0);
                    bind(Channel.Option9, 67, 0);
                    bind(Channel.Option10, 27, 0);
                    bind(Channel.Option11, 77, 9);
                    bind(Channel.Option12, 87, 0);
                    bind(Channel.Option13, 83, 0);
                    bind(Channel.Option14, 65, 0);
                    bind(Channel.Option15, 68, 0);
                    bind(Channel.Option16, 100, 0);
                    bind(Channel.Option17, 102, 0);
                    bind(Channel.Option18, 104, 0);
                    bind(Channel.Option19, 98, 76);
                    bind(Channel.Option22, 72, 0);
                    bind(Channel.Option23, 86, 0);
                }
            );
        }

        /// <summary>
        /// FindLayout still finds this layout by name, but BuildBindings returns null for its exact
        /// title.
        /// </summary>
        private static KeyProfile CreateCompactLayout()
        {
            return KeyLayouts.CreateLayout(
                Localization.StringTable.GetText181(),
                Localization.StringTable.GetText188(),
                delegate(Action<Channel, int, int> bind)
                {
                    bind(Channel.Option0, 87, 1);
                    bind(Channel.Option1, 83, 2);
                    bind(Channel.Option2, 65, 0);
                    bind(Channel.Option3, 68, 0);
                    bind(Channel.Option4, 32, 13);
                    bind(Channel.Option5, 69, 8);
                    bind(Channel.Option6, 81, 0);
                    bind(Channel.Option7, 82, 0);
                    bind(Channel.Option8, 160, 0);
                    bind(Channel.Option9, 70, 0);
                    bind(Channel.Option10, 80, 0);
                    bind(Channel.Option11, 9, 0);
                    bind(Channel.Option12, 38, 0);
                    bind(Channel.Option13, 40, 0);
                    bind(Channel.Option14, 37, 0);
                    bind(Channel.Option15, 39, 0);
                    bind(Channel.Option16, 74, 0);
                    bind(Channel.Option17, 76, 0);
                    bind(Channel.Option18, 73, 0);
                    bind(Channel.Option19, 75, 0);
                    bind(Channel.Option22, 86, 0);
                    bind(Channel.Option23, 67, 0);
                }
            );
        }

        /// <summary>
        /// This wraps the table reference so SetBinding can write through a ref parameter. The
        /// writes land in the row arrays that the reference points to.
        /// </summary>
        private struct BindingMap
        {
            public int[][] Bindings;
        }

        /// <summary>
        /// map.Bindings must be non-null. BuildBindings calls this only inside its null check.
        /// </summary>
        private static void SetBinding(Channel channel, int primary, int secondary, ref KeyLayouts.BindingMap map)
        {
            map.Bindings[(int)channel][0] = primary;
            map.Bindings[(int)channel][1] = secondary;
        }
    }
}
