/*
 * Holds the application's settings as public fields, turns them into a line-based key=value text
 * and back, and checks a web page for a newer release. Serialize writes every field with invariant
 * number formatting and hands the two binding tables to KeyProfile and StatTables. Parse starts
 * from the defaults and overwrites a field only when its line parses and passes range checks, so
 * partial or damaged text still gives a usable object. Hotspot is a small value record with
 * field-wise equality. UpdateChecker fetches up to two pages on a thread-pool thread, pulls
 * version strings out with a regex, and reports through a callback only a version above the
 * caller's.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;
using App.Controls;

namespace App
{
    /// <summary>
    /// Public mutable fields whose initializers define the default state; Create returns that state
    /// and Parse builds on it.
    /// </summary>
    public sealed class Settings
    {
        /// <summary>
        /// Each of these two initializers calls GetDefaultLayout on its own; Sections is replaced
        /// wholesale by ApplyFrom and, on the copy, by Copy, rather than edited in place there.
        /// </summary>
        public int[][] Sections = KeyProfile.CloneTable(KeyLayouts.GetDefaultLayout().Bindings);
        public string ProfileName = KeyLayouts.GetDefaultLayout().ProfileName;
        public bool InvertPrimary = false;
        public bool EnableSecondary = false;
        public int ZoomPercent = 35;
        public bool EnableTertiary = false;
        public bool ShowMarkers = true;
        public int LineWidth = 30;
        public int PointSize = 15;
        public bool ShowPoints = true;
        public string Label = Localization.StringTable.GetText287();
        public bool ShowDebugMarks = false;
        public int OriginX = 0;
        public int OriginY = 0;
        public string Notes = Localization.StringTable.GetText177();
        /// <summary>
        /// RegionStart, PointFirst, SegmentStart and AnchorFirst start at -1, which Parse accepts
        /// as a first value alongside 0 to 5; in the non-alternate layout, HasValidBounds fails
        /// while any of the first three is still negative.
        /// </summary>
        public int RegionStart = -1;
        public int RegionMid = 0;
        public int RegionEnd = 65535;
        public int PointFirst = -1;
        public int PointSecond = 0;
        public int PointThird = 0;
        public int SegmentStart = -1;
        public int SegmentEnd = 0;
        public int SegmentMid = 0;
        public int AnchorFirst = -1;
        public int AnchorSecond = 0;
        public bool RegionFlag = false;
        public int AnchorThird = 0;
        public int HoldTime = 900;
        public int FadeTime = 450;
        public int Spacing = 5;
        public int Threshold = 0;
        public bool EnableSmoothing = true;
        public int[][] Overrides = KeyProfile.CreateTable();
        public ButtonBinding RegionOne = ButtonBinding.CreateDefault();
        public ButtonBinding RegionTwo = ButtonBinding.CreateDefault();
        public ButtonBinding RegionThree = ButtonBinding.CreateDefault();
        public ButtonBinding RegionFour = ButtonBinding.CreateDefault();
        public AxisBinding PrimaryBand = AxisBinding.CreateDefault();
        public AxisBinding SecondaryBand = AxisBinding.CreateDefault();
        /// <summary>
        /// Only Option2 counts as the alternate layout; any other Status value takes the
        /// region/point/segment branch of HasValidBounds and is written out as the non-alternate
        /// name.
        /// </summary>
        public Status Layout = Status.Option1;
        public int Margin = 8;
        public int Tolerance = 0;
        public bool EnableFilter = false;
        public bool ShowOverlay = true;
        public int Scale = 90;
        public int MaxScale = 100;
        public int Quality = 0;
        public string Description = Localization.StringTable.GetText177();
        public bool EnableGlow = true;
        public bool EnableShadow = true;
        public bool EnableHints = true;
        public bool ShowBorder = false;
        public string ProfileCode = Localization.StringTable.GetText177();
        /// <summary>
        /// Parse keeps a value read for this field only when it lies from 1024 to 65000; otherwise
        /// it falls back to DefaultPort.
        /// </summary>
        public int Port = WebSocketHost.DefaultPort;

        public bool IsAlternateLayout() { return Layout == Status.Option2; }

        /// <summary>
        /// The alternate layout needs both RegionOne and RegionTwo devices to be set (&gt;= 0); the
        /// other layout needs RegionStart, PointFirst and SegmentStart, so a freshly created
        /// Settings returns false.
        /// </summary>
        public bool HasValidBounds() { return IsAlternateLayout() ? (RegionOne.Device >= 0 && RegionTwo.Device >= 0) : (RegionStart >= 0 && PointFirst >= 0 && SegmentStart >= 0); }

        /// <summary>
        /// After Parse, both coordinates passed here lie within 0..65535 because of the 16-bit mask
        /// applied while reading them.
        /// </summary>
        public Flag GetLocation() { return StatTables.ResolveZone(OriginX, OriginY); }

        public static Settings Create() { return new Settings(); }

        /// <summary>
        /// MemberwiseClone copies only references for array fields, so without these two
        /// reassignments the copy and the original would share the same Sections and Overrides
        /// arrays.
        /// </summary>
        public Settings Copy() { Settings copy = (Settings)MemberwiseClone(); copy.Sections = KeyProfile.CloneTable(Sections); copy.Overrides = KeyProfile.CloneTable(Overrides); return copy; }

        public void ApplyFrom(KeyProfile profile)
        {
            Sections = KeyProfile.CloneTable(profile.Bindings);
            ProfileName = profile.ProfileName;
            // Any profile not flagged as default sets InvertPrimary; Parse clears it again when
            // the text has no profile-name line.
            InvertPrimary = !profile.IsDefault;
        }

        /// <summary>
        /// Builds the text that Parse reads: two leading lines, then one key-prefixed line per
        /// field, with booleans written as 1 or 0 and integers formatted with the invariant
        /// culture, so the output does not depend on the thread's culture. Sections is written
        /// mid-stream and Overrides last, but Parse sends any unrecognised key to those tables, so
        /// their position does not matter when reading.
        /// </summary>
        public string Serialize()
        {
            var sb = new StringBuilder();
            sb.AppendLine(Localization.StringTable.GetText189());
            sb.AppendLine(Localization.StringTable.GetText190());
            sb.AppendLine(Localization.StringTable.GetText191() + ProfileName);
            sb.AppendLine(Localization.StringTable.GetText192() + (InvertPrimary ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText193() + (EnableSecondary ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText194() + ZoomPercent.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine(Localization.StringTable.GetText195() + (EnableTertiary ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText196() + (ShowMarkers ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText197() + LineWidth.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine(Localization.StringTable.GetText198() + PointSize.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine(Localization.StringTable.GetText199() + (ShowPoints ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText200() + Label);
            KeyProfile.AppendTable(sb, Sections);
            sb.AppendLine(Localization.StringTable.GetText201() + (ShowDebugMarks ? 1 : 0));
            // Both coordinates use the same GetText203 format string and are joined by GetText204;
            // Parse splits this value on ':' and reads both halves as hexadecimal.
            sb.AppendLine(Localization.StringTable.GetText202() + OriginX.ToString(Localization.StringTable.GetText203(), CultureInfo.InvariantCulture) + Localization.StringTable.GetText204() + OriginY.ToString(Localization.StringTable.GetText203(), CultureInfo.InvariantCulture));
            // A null Notes is written as the GetText177 string, and the value passes through two
            // Replace calls; Parse splits the whole text on '\n' and trims each line, so a value
            // is read back only up to its line end and without surrounding whitespace.
            sb.AppendLine(Localization.StringTable.GetText205() + (Notes ?? Localization.StringTable.GetText177()).Replace(Localization.StringTable.GetText206(), Localization.StringTable.GetText177()).Replace(Localization.StringTable.GetText207(), Localization.StringTable.GetText208()));
            // Parse splits this value on ',' and needs exactly four integers; RegionFlag is
            // written as 1 or 0 and is read back as true only when the fourth number is exactly 1.
            sb.AppendLine(Localization.StringTable.GetText209() + FormatInt(RegionStart) + Localization.StringTable.GetText149() + FormatInt(RegionMid) + Localization.StringTable.GetText149() + FormatInt(RegionEnd) + Localization.StringTable.GetText149() + (RegionFlag ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText210() + FormatInt(PointFirst) + Localization.StringTable.GetText149() + FormatInt(PointSecond) + Localization.StringTable.GetText149() + FormatInt(PointThird));
            sb.AppendLine(Localization.StringTable.GetText211() + FormatInt(SegmentStart) + Localization.StringTable.GetText149() + FormatInt(SegmentMid) + Localization.StringTable.GetText149() + FormatInt(SegmentEnd));
            sb.AppendLine(Localization.StringTable.GetText212() + FormatInt(AnchorFirst) + Localization.StringTable.GetText149() + FormatInt(AnchorSecond) + Localization.StringTable.GetText149() + FormatInt(AnchorThird));
            sb.AppendLine(Localization.StringTable.GetText213() + FormatInt(HoldTime));
            sb.AppendLine(Localization.StringTable.GetText214() + FormatInt(FadeTime));
            sb.AppendLine(Localization.StringTable.GetText215() + FormatInt(Spacing));
            sb.AppendLine(Localization.StringTable.GetText216() + (EnableSmoothing ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText217() + FormatInt(Threshold));
            // Writes GetText220 for the alternate layout, the same string Parse compares against
            // to choose Option2; any other text reads back as Option1.
            sb.AppendLine(Localization.StringTable.GetText218() + (IsAlternateLayout() ? Localization.StringTable.GetText220() : Localization.StringTable.GetText219()));
            // These four bindings and the two bands below go through their own ToString; Parse
            // recovers them only if that output splits on ',' into four integers (buttons) or
            // three (bands), otherwise it keeps the defaults.
            sb.AppendLine(Localization.StringTable.GetText221() + RegionOne.ToString());
            sb.AppendLine(Localization.StringTable.GetText222() + RegionTwo.ToString());
            sb.AppendLine(Localization.StringTable.GetText223() + RegionThree.ToString());
            sb.AppendLine(Localization.StringTable.GetText224() + RegionFour.ToString());
            sb.AppendLine(Localization.StringTable.GetText225() + PrimaryBand.ToString());
            sb.AppendLine(Localization.StringTable.GetText226() + SecondaryBand.ToString());
            sb.AppendLine(Localization.StringTable.GetText227() + FormatInt(Margin));
            sb.AppendLine(Localization.StringTable.GetText228() + FormatInt(Tolerance));
            sb.AppendLine(Localization.StringTable.GetText229() + (EnableFilter ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText230() + (ShowOverlay ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText231() + FormatInt(Scale));
            sb.AppendLine(Localization.StringTable.GetText232() + FormatInt(MaxScale));
            sb.AppendLine(Localization.StringTable.GetText233() + FormatInt(Quality));
            sb.AppendLine(Localization.StringTable.GetText234() + (Description ?? Localization.StringTable.GetText177()).Replace(Localization.StringTable.GetText206(), Localization.StringTable.GetText177()).Replace(Localization.StringTable.GetText207(), Localization.StringTable.GetText177()));
            sb.AppendLine(Localization.StringTable.GetText235() + (EnableGlow ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText236() + (EnableShadow ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText237() + (EnableHints ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText238() + (ShowBorder ? 1 : 0));
            sb.AppendLine(Localization.StringTable.GetText239() + ProfileCode);
            sb.AppendLine(Localization.StringTable.GetText240() + Port.ToString(CultureInfo.InvariantCulture));
            StatTables.AppendRows(sb, Overrides);
            return sb.ToString();
        }

        /// <summary>
        /// Applies each key=value line in order, so a repeated key is decided by its last line.
        /// Most bad values keep the current value, but booleans, Label, ProfileCode and Layout take
        /// a fixed result instead, and Threshold, Tolerance and Quality fall back to 0.
        /// </summary>
        public static Settings Parse(string text)
        {
            var result = Create();
            // Null or empty text returns the plain defaults, including the default ProfileName,
            // because the hasName reset at the end is never reached.
            if (string.IsNullOrEmpty(text)) return result;
            bool hasName = false;
            // Splitting on '\n' and then trimming each line also removes a trailing '\r', so text
            // written with AppendLine on Windows reads back the same way.
            foreach (string line in text.Split('\n'))
            {
                string trimmed = line.Trim();
                // Blank lines and lines starting with the GetText175 prefix are skipped.
                if (trimmed.Length == 0 || trimmed.StartsWith(Localization.StringTable.GetText175())) continue;
                int eq = trimmed.IndexOf('=');
                // A result of eq <= 0 skips lines with no '=' or with an empty key; the value is
                // everything after the first '=', so the value may itself contain '='.
                if (eq <= 0) continue;
                string key = trimmed.Substring(0, eq).Trim();
                string value = trimmed.Substring(eq + 1).Trim();
                // Each case is a guard that compares the key to a string-table entry with ordinal,
                // case-sensitive equality; guards are tried in order, the first match wins, and
                // keys that match none reach default.
                switch (key)
                {
                    case var _ when key == Localization.StringTable.GetText241():
                        // An empty value stores null but still counts as a name line, so the reset
                        // after the loop does not run.
                        result.ProfileName = value.Length > 0 ? value : (string)null;
                        hasName = true;
                        break;
                    case var _ when key == Localization.StringTable.GetText242():
                        // Boolean keys are true only on an exact match with GetText284; any other
                        // value, including a malformed one, sets false instead of keeping the
                        // default.
                        result.InvertPrimary = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText250():
                        result.EnableSecondary = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText254():
                        // ParsePercent clamps to 0..100, so '150' gives 100; text that does not
                        // parse keeps the current value.
                        result.ZoomPercent = ParsePercent(value, result.ZoomPercent);
                        break;
                    case var _ when key == Localization.StringTable.GetText255():
                        result.EnableTertiary = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText256():
                        result.ShowMarkers = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText262():
                        result.LineWidth = ParsePercent(value, result.LineWidth);
                        break;
                    case var _ when key == Localization.StringTable.GetText263():
                        result.PointSize = ParsePercent(value, result.PointSize);
                        break;
                    case var _ when key == Localization.StringTable.GetText265():
                        result.ShowPoints = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText266():
                        // Only the two accepted strings are kept; anything else restores the
                        // GetText287 default.
                        result.Label = value == Localization.StringTable.GetText285() || value == Localization.StringTable.GetText286() ? value : Localization.StringTable.GetText287();
                        break;
                    case var _ when key == Localization.StringTable.GetText273():
                        result.ShowDebugMarks = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText257():
                        string[] parts = value.Split(':');
                        int x, y;
                        // Both halves must parse as hexadecimal; NumberStyles.HexNumber rejects a
                        // '0x' prefix, and any failure leaves the origin unchanged.
                        if (parts.Length == 2 &&
                            int.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out x) &&
                            int.TryParse(parts[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out y))
                        {
                            // Masking keeps the low 16 bits, so the results lie in 0..65535:
                            // '1FFFF:10' gives 65535 and 16, and 'FFFFFFFF', which parses as -1,
                            // gives 65535.
                            result.OriginX = x & 0xFFFF;
                            result.OriginY = y & 0xFFFF;
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText278():
                        result.Notes = value;
                        break;
                    case var _ when key == Localization.StringTable.GetText243():
                        int[] region = ParseInts(value, 4);
                        // Needs exactly four integers, a first value from -1 to 5, and a third
                        // value strictly above the second: '2,0,255,1' is taken, while '2,10,10,0'
                        // is rejected and the previous region stays.
                        if (region != null && region[0] >= -1 && region[0] < 6 && region[2] > region[1])
                        {
                            result.RegionStart = region[0]; result.RegionMid = region[1]; result.RegionEnd = region[2]; result.RegionFlag = region[3] == 1;
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText282():
                        int[] point = ParseInts(value, 3);
                        // Point, segment and anchor lines need three integers and check only the
                        // first, from -1 to 5; the other two are stored without checks.
                        if (point != null && point[0] >= -1 && point[0] < 6)
                        {
                            result.PointFirst = point[0]; result.PointSecond = point[1]; result.PointThird = point[2];
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText244():
                        int[] segment = ParseInts(value, 3);
                        if (segment != null && segment[0] >= -1 && segment[0] < 6)
                        {
                            result.SegmentStart = segment[0]; result.SegmentMid = segment[1]; result.SegmentEnd = segment[2];
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText258():
                        int[] anchor = ParseInts(value, 3);
                        if (anchor != null && anchor[0] >= -1 && anchor[0] < 6)
                        {
                            result.AnchorFirst = anchor[0]; result.AnchorSecond = anchor[1]; result.AnchorThird = anchor[2];
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText251():
                        // Out-of-range numbers are clamped, not rejected: '3000' becomes 2520 and
                        // '10' becomes 90; text that does not parse keeps the current value.
                        result.HoldTime = ParseClamped(value, result.HoldTime, 90, 2520);
                        break;
                    case var _ when key == Localization.StringTable.GetText279():
                        result.FadeTime = ParseClamped(value, result.FadeTime, 30, 2520);
                        break;
                    case var _ when key == Localization.StringTable.GetText252():
                        result.Spacing = ParseClamped(value, result.Spacing, 0, 40);
                        break;
                    case var _ when key == Localization.StringTable.GetText245():
                        result.EnableSmoothing = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText246():
                        // Falls back to 0 rather than the current value when the text does not
                        // parse; Tolerance and Quality below do the same.
                        result.Threshold = ParseClamped(value, 0, 0, 100);
                        break;
                    case var _ when key == Localization.StringTable.GetText248():
                        result.Layout = value == Localization.StringTable.GetText220() ? Status.Option2 : Status.Option1;
                        break;
                    case var _ when key == Localization.StringTable.GetText267():
                        // ParseButton applies the same four-number rule as the region line and
                        // returns the current binding when that rule fails.
                        result.RegionOne = ParseButton(value, result.RegionOne);
                        break;
                    case var _ when key == Localization.StringTable.GetText269():
                        result.RegionTwo = ParseButton(value, result.RegionTwo);
                        break;
                    case var _ when key == Localization.StringTable.GetText268():
                        result.RegionThree = ParseButton(value, result.RegionThree);
                        break;
                    case var _ when key == Localization.StringTable.GetText270():
                        result.RegionFour = ParseButton(value, result.RegionFour);
                        break;
                    case var _ when key == Localization.StringTable.GetText271():
                        int[] primary = ParseInts(value, 3);
                        // The third number becomes Offset without any range check.
                        if (primary != null && primary[0] >= -1 && primary[0] < 6)
                        {
                            result.PrimaryBand = new AxisBinding { Device = primary[0], Index = primary[1], Offset = primary[2] };
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText272():
                        int[] secondary = ParseInts(value, 3);
                        if (secondary != null && secondary[0] >= -1 && secondary[0] < 6)
                        {
                            result.SecondaryBand = new AxisBinding { Device = secondary[0], Index = secondary[1], Offset = secondary[2] };
                        }
                        break;
                    case var _ when key == Localization.StringTable.GetText253():
                        result.Margin = ParseClamped(value, result.Margin, 0, 40);
                        break;
                    case var _ when key == Localization.StringTable.GetText247():
                        result.Tolerance = ParseClamped(value, 0, 0, 100);
                        break;
                    case var _ when key == Localization.StringTable.GetText280():
                        result.EnableFilter = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText274():
                        result.ShowOverlay = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText264():
                        result.Scale = ParseClamped(value, result.Scale, 30, 100);
                        break;
                    case var _ when key == Localization.StringTable.GetText259():
                        // Scale and MaxScale are clamped separately, so Scale 100 together with
                        // MaxScale 70 is accepted.
                        result.MaxScale = ParseClamped(value, result.MaxScale, 70, 160);
                        break;
                    case var _ when key == Localization.StringTable.GetText275():
                        result.Quality = ParseClamped(value, 0, 0, 3);
                        break;
                    case var _ when key == Localization.StringTable.GetText283():
                        result.Description = value;
                        break;
                    case var _ when key == Localization.StringTable.GetText260():
                        result.EnableGlow = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText276():
                        result.EnableShadow = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText261():
                        result.EnableHints = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText277():
                        result.ShowBorder = value == Localization.StringTable.GetText284();
                        break;
                    case var _ when key == Localization.StringTable.GetText249():
                        // The value is kept only if it has 6 to 40 characters that all pass
                        // char.IsLetterOrDigit, which also accepts non-ASCII letters and digits;
                        // 'abc12' is too short and is replaced with GetText177.
                        result.ProfileCode = value.Length < 6 || value.Length > 40 || !value.All(char.IsLetterOrDigit)
                            ? Localization.StringTable.GetText177()
                            : value;
                        break;
                    case var _ when key == Localization.StringTable.GetText281():
                        // Clamping to 0..65535 first means out-of-range text also ends at the
                        // default: '70000' clamps to 65535, fails the 1024..65000 test and becomes
                        // DefaultPort, as does '80'; '8080' is kept.
                        int port = ParseClamped(value, WebSocketHost.DefaultPort, 0, 65535);
                        result.Port = port >= 1024 && port <= 65000 ? port : WebSocketHost.DefaultPort;
                        break;
                    default:
                        // Unrecognised keys go to StatTables.TryParseRows first and reach
                        // KeyProfile.TryParseBinding only if it returns false, so a key both would
                        // accept lands in Overrides; the result of TryParseBinding is not checked.
                        if (!StatTables.TryParseRows(key, value, result.Overrides))
                            KeyProfile.TryParseBinding(key, value, result.Sections);
                        break;
                }
            }
            // Non-empty text without a profile-name line clears ProfileName to null and
            // InvertPrimary to false, whereas empty text keeps the default name.
            if (!hasName) { result.ProfileName = null; result.InvertPrimary = false; }
            return result;
        }

        /// <summary>
        /// Splits on ',' and returns null unless there are exactly count items that each parse;
        /// NumberStyles.Integer allows surrounding whitespace and a leading sign, so '1, -2,3' with
        /// count 3 gives {1,-2,3}, while '1,2' gives null.
        /// </summary>
        static int[] ParseInts(string text, int count)
        {
            string[] items = text.Split(',');
            if (items.Length != count) return null;
            int[] numbers = new int[count];
            for (int index = 0; index < count; index++)
                if (!int.TryParse(items[index].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[index])) return null;
            return numbers;
        }

        /// <summary>
        /// Builds a new binding only when the four numbers pass the device range check and the
        /// Limit &gt; Control test; otherwise the caller's fallback is returned as is.
        /// </summary>
        static ButtonBinding ParseButton(string text, ButtonBinding fallback)
        {
            int[] numbers = ParseInts(text, 4);
            return numbers != null && numbers[0] >= -1 && numbers[0] < 6 && numbers[2] > numbers[1]
                ? new ButtonBinding { Device = numbers[0], Control = numbers[1], Limit = numbers[2], Inverted = numbers[3] == 1 }
                : fallback;
        }

        /// <summary>
        /// NumberStyles.Integer rejects group separators, so '1,000' returns fallback; any parsed
        /// value is clamped into min..max.
        /// </summary>
        static int ParseClamped(string text, int fallback, int min, int max)
        {
            int v;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return fallback;
            return v < min ? min : (v > max ? max : v);
        }

        /// <summary>
        /// Works like ParseClamped with a fixed 0..100 range, so '-5' gives 0.
        /// </summary>
        static int ParsePercent(string text, int fallback)
        {
            int number;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return fallback;
            return number < 0 ? 0 : (number > 100 ? 100 : number);
        }

        /// <summary>
        /// Falls off exponentially, from 3000 at ZoomPercent 0 to 75 at 100, across the 0..100
        /// range Parse enforces; the default of 35 gives about 825.
        /// </summary>
        public float GetOuterRadius() { return (float)(3000.0 * Math.Pow(0.025, ZoomPercent / 100.0)); }
        /// <summary>
        /// Runs from 2400 at ZoomPercent 0 to 720 at 100; the default of 35 gives about 1575.
        /// </summary>
        public float GetInnerRadius() { return (float)(2400.0 * Math.Pow(0.3, ZoomPercent / 100.0)); }
        /// <summary>
        /// Dividing by 100f makes this float division, so 30 does not truncate to 0: the default
        /// LineWidth of 30 gives 0.15, and 100 gives 0.5.
        /// </summary>
        public float GetStrokeWidth() { return LineWidth / 100f * 0.5f; }
        /// <summary>
        /// The default PointSize of 15 gives 0.06, and 100 gives 0.4.
        /// </summary>
        public float GetPointRadius() { return PointSize / 100f * 0.4f; }

        /// <summary>
        /// The invariant culture keeps digits and the minus sign independent of the thread culture,
        /// which matches the invariant parsing in Parse.
        /// </summary>
        internal static string FormatInt(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A value record of seven fields compared field by field; implementing IEquatable lets
    /// EqualityComparer&lt;Hotspot&gt;.Default call the typed Equals without boxing.
    /// </summary>
    public struct Hotspot : IEquatable<Hotspot>
    {
        public ushort Flags;
        public short LeftX;
        public short LeftY;
        public short RightX;
        public short RightY;
        public byte LeftTrigger;
        public byte RightTrigger;

        public bool Equals(Hotspot other)
        {
            return Flags == other.Flags && LeftX == other.LeftX && LeftY == other.LeftY && RightX == other.RightX && RightY == other.RightY && LeftTrigger == other.LeftTrigger && RightTrigger == other.RightTrigger;
        }

        public override bool Equals(object obj)
        {
            // Returns false for null and for boxed values of any other type.
            return obj is Hotspot && Equals((Hotspot)obj);
        }

        public override int GetHashCode()
        {
            // Equal records always hash alike. Collisions are allowed, for example swapping LeftY and
            // RightY gives the same hash. Short fields sign-extend before shifting.
            return Flags ^ (LeftX << 3) ^ (RightX << 7) ^ (LeftTrigger << 11) ^ (RightTrigger << 17) ^ LeftY ^ RightY;
        }

        /// <summary>
        /// True only when every field is zero.
        /// </summary>
        public bool IsEmpty() { return Equals(default(Hotspot)); }
    }

    public static class UpdateChecker
    {
        public const string ProjectUrl = "https://updates.example/azimuth-mapper-keypad-companion";

        static int[] ParseVersion(string version)
        {
            // Null becomes the GetText177 string; a leading 'v' or 'V' is dropped and at most
            // three dot-separated parts are read.
            var parts = (version ?? Localization.StringTable.GetText177()).Trim().TrimStart('v', 'V').Split('.');
            var numbers = new int[3];
            // A part that fails to parse is left at 0, because TryParse writes 0 on failure:
            // 'v1.2' gives {1,2,0}, and '1.2.3-beta' also gives {1,2,0}.
            for (int i = 0; i < 3 && i < parts.Length; i++)
                int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[i]);
            return numbers;
        }

        public static bool IsNewer(string current, string candidate)
        {
            var c = ParseVersion(current); var d = ParseVersion(candidate);
            // Compares major, minor and patch in order, and the first differing part decides, so
            // 1.10.0 is newer than 1.4.0; equal versions are not newer.
            for (int i = 0; i < 3; i++) if (c[i] != d[i]) return d[i] > c[i];
            return false;
        }

        public static string ExtractVersion(string html)
        {
            if (string.IsNullOrEmpty(html)) return null;
            string best = null;
            // The pattern comes from the string table and is matched case-insensitively; group 1
            // of each match is taken as a version candidate.
            var rx = new Regex(Localization.StringTable.GetText288(), RegexOptions.IgnoreCase);
            foreach (Match m in rx.Matches(html))
            {
                string found = m.Groups[1].Value;
                // Keeps the highest candidate according to IsNewer, and on a tie the first one
                // found stays; with no match the result stays null.
                if (best == null || IsNewer(best, found)) best = found;
            }
            return best;
        }

        sealed class TimeoutWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = base.GetWebRequest(address);
                // The 10000 ms timeout applies to the synchronous DownloadString used below; a
                // null request is returned unchanged.
                if (request != null) request.Timeout = 10000;
                return request;
            }
        }

        /// <summary>
        /// When this is false, CheckForUpdates reports an error without any network access.
        /// </summary>
        public static bool HasDownloadUrl() { return Localization.StringTable.GetText289().Length > 0; }

        /// <summary>
        /// Reports through onComplete(newerVersion, error). With no download URL configured the
        /// callback runs at once on the calling thread; otherwise it runs on a thread-pool thread,
        /// so a UI caller must marshal back itself. Both arguments can be null when the pages load
        /// but nothing newer is found.
        /// </summary>
        public static void CheckForUpdates(string currentVersion, Action<string, string> onComplete)
        {
            if (!HasDownloadUrl()) { onComplete(null, Localization.StringTable.GetText290()); return; }
            ThreadPool.QueueUserWorkItem(delegate
            {
                string latest = null, error = null;
                // ORing adds TLS 1.2 to the protocols already enabled for the process; any
                // exception from the setter is ignored so that the downloads are still attempted.
                try { ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12; } catch { }
                // Tries the base address with the LoadString935 suffix (after trimming a trailing
                // '/') and then the base address itself; both are fetched even when the first
                // succeeds, and the higher version wins.
                foreach (string url in new[] { Localization.StringTable.GetText289().TrimEnd('/') + Localization.StringTable.LoadString935(), Localization.StringTable.GetText289() })
                {
                    // A failure on either URL stores its message, so a later failure overwrites an
                    // earlier one; exceptions thrown by ExtractVersion are caught here as well.
                    try
                    {
                        using (var client = new TimeoutWebClient())
                        {
                            client.Headers[HttpRequestHeader.UserAgent] = Localization.StringTable.LoadString936();
                            client.Encoding = Encoding.UTF8;
                            string body = client.DownloadString(url);
                            string version = ExtractVersion(body);
                            if (version != null && (latest == null || IsNewer(latest, version))) latest = version;
                        }
                    }
                    catch (Exception ex) { error = ex.Message; }
                }
                // Finding any version clears an error left by the other URL.
                if (latest != null) error = null;
                // Only a version above currentVersion is passed on: a current version of 1.2.0
                // with 1.2.0 found gives (null, null).
                onComplete(latest != null && IsNewer(currentVersion, latest) ? latest : null, error);
            });
        }
    }
}
