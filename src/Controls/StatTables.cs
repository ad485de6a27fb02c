/*
 * Classifies devices by the two ids that Profile passes as ManufacturerId and ProductId, and holds
 * the button-code tables and labels for each resulting zone. ResolveKind and ResolveZone sort a
 * device. BuildTableWithFlag fills a KeyProfile table with that zone's codes, and ModeLabel turns
 * a code back into text from the matching label dictionary. AppendRows writes a table as prefixed
 * key/value lines, and TryParseRows reads one such line back into a row. All display text comes
 * from StringTable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Localization;

namespace App.Controls;

public static class StatTables
{
    public const int GroupOneCode = 1133;
    public const int GroupTwoCode = 1118;
    public const int GroupThreeCode = 1356;
    public const int GroupFourCode = 1406;

    /// <summary>
    /// Group one and group three names come from their dictionaries, and group four has a name only
    /// for pid 8201. Any other pair, including every group-two pair, gives null.
    /// </summary>
    public static string? LookupText(int vid, int pid)
    {
        if (vid == GroupOneCode && groupOneNames.TryGetValue(pid, out var name))
            return name;
        if (vid == GroupThreeCode && groupThreeNames.TryGetValue(pid, out name))
            return name;
        if (vid == GroupFourCode && pid == 8201)
            return StringTable.LoadString789();
        return null;
    }

    /// <summary>
    /// Order matters. A group-one pid missing from groupOneNames falls through to Option0, while
    /// vids 3767 and 13422 and all of groups three and four match on vid alone. Example: group one
    /// with pid 49819 gives Option1, but with pid 1 it gives Option0.
    /// </summary>
    public static Status ResolveKind(int vid, int pid)
    {
        if (vid == GroupOneCode && groupOneNames.ContainsKey(pid))
            return Status.Option1;
        if (vid == 3767 || vid == 13422)
            return Status.Option1;
        if (vid == GroupThreeCode || vid == GroupFourCode)
            return Status.Option2;
        return Status.Option0;
    }

    public static bool IsSpecialCode(int vid, int pid)
    {
        return vid == GroupTwoCode && pid == 654;
    }

    /// <summary>
    /// Group three matches any pid, but group four matches only 8201, so other group-four pids
    /// reach the vid check and return Option0. Some group-one pids that have names in
    /// groupOneNames, such as 49819, still resolve to Option0 here.
    /// </summary>
    public static Flag ResolveZone(int vid, int pid)
    {
        if (vid == GroupThreeCode)
            return Flag.Option3;
        if (vid == GroupFourCode && pid == 8201)
            return Flag.Option4;
        if (vid != GroupOneCode)
            return Flag.Option0;
        switch (pid)
        {
            case 49762:
            case 49773:
            case 49774:
                return Flag.Option1;
            case 49743:
            case 49766:
            case 49767:
                return Flag.Option2;
            default:
                return Flag.Option0;
        }
    }

    /// <summary>
    /// Option0 and any unlisted value share the default label.
    /// </summary>
    public static string ZoneLabel(Flag zone)
    {
        switch (zone)
        {
            case Flag.Option1:
                return StringTable.LoadString790();
            case Flag.Option2:
                return StringTable.LoadString791();
            case Flag.Option3:
                return StringTable.LoadString792();
            case Flag.Option4:
                return StringTable.LoadString793();
            default:
                return StringTable.LoadString794();
        }
    }

    /// <summary>
    /// Codes 0 and 101–104 have fixed labels in every zone; BuildTableWithFlag puts 101–104 on
    /// Option12–Option15. Other codes are looked up only in the given zone's dictionary, so code 25
    /// is named in zone Option2 but falls back to the prefix plus "25" elsewhere.
    /// </summary>
    public static string ModeLabel(int code, Flag zone)
    {
        switch (code)
        {
            case 0:
                return StringTable.GetText170();
            case 101:
                return StringTable.LoadString795();
            case 102:
                return StringTable.LoadString796();
            case 103:
                return StringTable.LoadString797();
            case 104:
                return StringTable.LoadString798();
            default:
                string? label;
                if (zone == Flag.Option1 && zoneOneLabels.TryGetValue(code, out label))
                    return label;
                if (zone == Flag.Option2 && zoneTwoLabels.TryGetValue(code, out label))
                    return label;
                if (zone == Flag.Option3 && zoneThreeLabels.TryGetValue(code, out label))
                    return label;
                if (zone == Flag.Option4 && zoneFourLabels.TryGetValue(code, out label))
                    return label;
                // Invariant culture keeps the number free of locale-specific digits and
                // separators.
                return StringTable.LoadString799() + code.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static int[][] BuildTable(Flag zone)
    {
        return BuildTableWithFlag(zone, true);
    }

    public static int[][] BuildTableWithFlag(Flag zone, bool compact)
    {
        int[][] rows = KeyProfile.CreateTable();

        // Writes column 0 (the code) and column 1 (the extra code, 0 by default). Later columns
        // keep their CreateTable values, and every row needs at least two columns.
        void Set(Channel channel, int code, int extra = 0)
        {
            rows[(int)channel][0] = code;
            rows[(int)channel][1] = extra;
        }

        // These four channels get 101–104 in every zone. Flag.Option0 and any unlisted zone get
        // nothing else.
        Set(Channel.Option12, 101);
        Set(Channel.Option13, 103);
        Set(Channel.Option14, 104);
        Set(Channel.Option15, 102);
        // Every code set in each zone below is a key of that zone's label dictionary, so ModeLabel
        // can name all of them.
        if (zone == Flag.Option1)
        {
            Set(Channel.Option4, 1);
            Set(Channel.Option5, 5, 2);
            Set(Channel.Option6, 6, 3);
            Set(Channel.Option7, 4);
            Set(Channel.Option10, 7);
            Set(Channel.Option11, 8);
            Set(Channel.Option23, 9);
            Set(Channel.Option22, 10);
            Set(Channel.Option24, 11);
        }
        else if (zone == Flag.Option2)
        {
            Set(Channel.Option4, 1);
            Set(Channel.Option5, 5, 3);
            Set(Channel.Option6, 6, 2);
            Set(Channel.Option7, 4);
            Set(Channel.Option9, 7);
            Set(Channel.Option8, 8);
            Set(Channel.Option11, 9);
            Set(Channel.Option10, 10);
            Set(Channel.Option23, 11);
            Set(Channel.Option22, 12);
            Set(Channel.Option24, 25);
        }
        else if (zone == Flag.Option3)
        {
            Set(Channel.Option4, 2);
            Set(Channel.Option5, 3);
            Set(Channel.Option6, 1);
            Set(Channel.Option7, 4);
            Set(Channel.Option8, 5);
            Set(Channel.Option9, 6);
            Set(Channel.Option11, 9);
            Set(Channel.Option10, 10);
            Set(Channel.Option22, 11);
            Set(Channel.Option23, 12);
            Set(Channel.Option24, 13);
            // Only zones Option3 and Option4 read compact. When it is false, Option1 and Option0
            // also get codes 7 and 8.
            if (!compact)
            {
                Set(Channel.Option1, 7);
                Set(Channel.Option0, 8);
            }
        }
        else if (zone == Flag.Option4)
        {
            Set(Channel.Option4, 1);
            Set(Channel.Option5, 2);
            Set(Channel.Option6, 3);
            Set(Channel.Option7, 4);
            Set(Channel.Option8, 5);
            Set(Channel.Option9, 6);
            Set(Channel.Option11, 9);
            Set(Channel.Option10, 10);
            Set(Channel.Option22, 11);
            Set(Channel.Option23, 12);
            Set(Channel.Option24, 13);
            if (!compact)
            {
                Set(Channel.Option1, 7);
                Set(Channel.Option0, 8);
            }
        }
        return rows;
    }

    /// <summary>
    /// Rows whose values are all zero are skipped, and zeros inside a row are dropped. For example,
    /// [5,0,2] is written as 5 and 2 joined by the GetText149 separator.
    /// </summary>
    public static void AppendRows(StringBuilder builder, int[][] rows)
    {
        foreach (KeyDefinition definition in KeyTable.Definitions)
        {
            var values = new List<string>();
            foreach (int value in rows[(int)definition.Code])
            {
                if (value != 0)
                {
                    values.Add(value.ToString(CultureInfo.InvariantCulture));
                }
            }
            if (values.Count > 0)
            {
                builder.AppendLine(StringTable.LoadString800() + definition.Name + StringTable.GetText147() + string.Join(StringTable.GetText149(), values));
            }
        }
    }

    /// <summary>
    /// Returns false only when the key lacks the row prefix. An unknown name after the prefix still
    /// returns true and leaves rows untouched.
    /// </summary>
    public static bool TryParseRows(string key, string value, int[][] rows)
    {
        if (!key.StartsWith(StringTable.LoadString800(), StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // The name starts after the first 10 characters of the key. The loop keeps the last
        // definition whose name matches, ignoring case.
        string name = key.Substring(10);
        KeyDefinition? match = null;
        foreach (KeyDefinition definition in KeyTable.Definitions)
        {
            if (string.Equals(definition.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                match = definition;
            }
        }
        if (match == null)
        {
            return true;
        }

        int[] row = rows[(int)match.Code];
        // A known key replaces the whole row. The row is cleared before parsing, so a value with
        // no valid numbers leaves it all zero.
        Array.Clear(row, 0, row.Length);
        int count = 0;
        foreach (string part in value.Split(','))
        {
            // Parts that don't parse or fail PovDirections.IsValidInput are skipped, and parts
            // beyond the row length are dropped. A part equal to the first stored value is not
            // added again, so "5, 5, 2" stores 5 then 2.
            if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed) && PovDirections.IsValidInput(parsed) && count < row.Length)
            {
                if (count <= 0 || row[0] != parsed)
                {
                    row[count++] = parsed;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Keyed by pid for group one and read by LookupText and ResolveKind. Several pids share one
    /// name.
    /// </summary>
    private static readonly Dictionary<int, string> groupOneNames = new Dictionary<int, string>
    {
        { 49762, StringTable.LoadString801() },
        { 49773, StringTable.LoadString802() },
        { 49774, StringTable.LoadString802() },
        { 49743, StringTable.LoadString803() },
        { 49766, StringTable.LoadString804() },
        { 49767, StringTable.LoadString804() },
        { 49819, StringTable.LoadString805() },
        { 49817, StringTable.LoadString806() },
        { 49818, StringTable.LoadString807() },
        { 49816, StringTable.LoadString808() },
        { 49812, StringTable.LoadString809() }
    };

    private static readonly Dictionary<int, string> groupThreeNames = new Dictionary<int, string>
    {
        { 1476, StringTable.LoadString810() },
        { 2508, StringTable.LoadString810() },
        { 2976, StringTable.LoadString810() },
        { 3302, StringTable.LoadString811() },
        { 3570, StringTable.LoadString812() }
    };

    /// <summary>
    /// The label dictionaries are keyed by button code, and one code can carry different text per
    /// zone. For example, codes 1 and 2 swap labels between zones Option2 and Option3.
    /// </summary>
    private static readonly Dictionary<int, string> zoneOneLabels = new Dictionary<int, string>
    {
        { 1, StringTable.GetText10() },
        { 2, StringTable.GetText12() },
        { 3, StringTable.GetText14() },
        { 4, StringTable.GetText16() },
        { 5, StringTable.LoadString813() },
        { 6, StringTable.LoadString814() },
        { 7, StringTable.GetText22() },
        { 8, StringTable.GetText24() },
        { 9, StringTable.LoadString815() },
        { 10, StringTable.LoadString816() },
        { 11, StringTable.GetText63() }
    };

    private static readonly Dictionary<int, string> zoneTwoLabels = new Dictionary<int, string>
    {
        { 1, StringTable.LoadString817() },
        { 2, StringTable.LoadString818() },
        { 3, StringTable.LoadString819() },
        { 4, StringTable.LoadString820() },
        { 5, StringTable.LoadString813() },
        { 6, StringTable.LoadString814() },
        { 7, StringTable.LoadString821() },
        { 8, StringTable.LoadString822() },
        { 9, StringTable.LoadString823() },
        { 10, StringTable.LoadString824() },
        { 11, StringTable.GetText60() },
        { 12, StringTable.GetText57() },
        { 20, StringTable.LoadString825() },
        { 21, StringTable.GetText150() },
        { 25, StringTable.LoadString826() }
    };

    private static readonly Dictionary<int, string> zoneThreeLabels = new Dictionary<int, string>
    {
        { 1, StringTable.LoadString818() },
        { 2, StringTable.LoadString817() },
        { 3, StringTable.LoadString819() },
        { 4, StringTable.LoadString820() },
        { 5, StringTable.LoadString827() },
        { 6, StringTable.LoadString828() },
        { 7, StringTable.LoadString822() },
        { 8, StringTable.LoadString821() },
        { 9, StringTable.LoadString823() },
        { 10, StringTable.LoadString824() },
        { 11, StringTable.GetText57() },
        { 12, StringTable.GetText60() },
        { 13, StringTable.LoadString826() },
        { 14, StringTable.LoadString829() }
    };

    private static readonly Dictionary<int, string> zoneFourLabels = new Dictionary<int, string>
    {
        { 1, StringTable.GetText12() },
        { 2, StringTable.GetText10() },
        { 3, StringTable.GetText16() },
        { 4, StringTable.GetText14() },
        { 5, StringTable.LoadString830() },
        { 6, StringTable.LoadString786() },
        { 7, StringTable.LoadString831() },
        { 8, StringTable.LoadString832() },
        { 9, StringTable.GetText150() },
        { 10, StringTable.LoadString825() },
        { 11, StringTable.LoadString833() },
        { 12, StringTable.LoadString834() },
        { 13, StringTable.GetText97() },
        { 14, StringTable.LoadString835() }
    };
}
