using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace App
{
    /// <summary>
    /// A named set of key bindings: Bindings[(int)channel] holds up to two codes, 0 meaning none.
    /// The built-in layouts have IsDefault set; user profiles are files in the profiles folder.
    /// </summary>
    public sealed class KeyProfile
    {
        private const int ChannelCount = 25;
        private const int CodesPerChannel = 2;
        private const string NameKey = "Name";
        private const string NotesKey = "Notes";

        public string ProfileName;
        public string Notes;
        public bool IsDefault;
        public int[][] Bindings = CreateTable();

        public static int[][] CreateTable()
        {
            int[][] table = new int[ChannelCount][];
            for (int i = 0; i < table.Length; i++)
                table[i] = new int[CodesPerChannel];
            return table;
        }

        public static int[][] CloneTable(int[][] table)
        {
            int[][] copy = new int[table.Length][];
            for (int i = 0; i < table.Length; i++)
                copy[i] = (int[])table[i].Clone();
            return copy;
        }

        public static bool TablesEqual(int[][] a, int[][] b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i].Length != b[i].Length)
                    return false;
                for (int j = 0; j < a[i].Length; j++)
                    if (a[i][j] != b[i][j])
                        return false;
            }
            return true;
        }

        /// <summary>
        /// One line per channel that has a code, keyed by its definition's Name; zeros are skipped.
        /// </summary>
        public static void AppendTable(StringBuilder builder, int[][] table)
        {
            foreach (KeyDefinition definition in KeyTable.Definitions)
            {
                var values = new List<string>();
                foreach (int value in table[(int)definition.Code])
                {
                    if (value != 0)
                        values.Add(value.ToString(CultureInfo.InvariantCulture));
                }
                if (values.Count > 0)
                    builder.AppendLine(definition.Name + '=' + string.Join(",", values));
            }
        }

        /// <summary>
        /// Returns false when the key names no channel. Otherwise the channel's row is cleared and
        /// refilled with the valid codes of the value, in order: parts that are not key or wheel
        /// codes, a repeat of the first code and codes past the row length are dropped.
        /// </summary>
        public static bool TryParseBinding(string key, string value, int[][] table)
        {
            KeyDefinition match = null;
            foreach (KeyDefinition definition in KeyTable.Definitions)
            {
                if (string.Equals(definition.Name, key, StringComparison.OrdinalIgnoreCase))
                    match = definition;
            }
            if (match == null)
                return false;
            int[] row = table[(int)match.Code];
            Array.Clear(row, 0, row.Length);
            int count = 0;
            foreach (string part in value.Split(','))
            {
                if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int code) && IsBindableCode(code) && count < row.Length)
                {
                    if (count <= 0 || row[0] != code)
                        row[count++] = code;
                }
            }
            return true;
        }

        private static bool IsBindableCode(int code)
        {
            return (code > 0 && code < 255) || code == KeyNames.WheelUp || code == KeyNames.WheelDown;
        }

        public string Serialize()
        {
            var builder = new StringBuilder();
            builder.AppendLine(NameKey + '=' + OneLine(ProfileName));
            builder.AppendLine(NotesKey + '=' + OneLine(Notes));
            AppendTable(builder, Bindings);
            return builder.ToString();
        }

        /// <summary>A file without a name line takes fallbackName (its file name).</summary>
        public static KeyProfile Parse(string text, string fallbackName)
        {
            var profile = new KeyProfile { ProfileName = fallbackName };
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                string trimmed = line.Trim();
                int eq = trimmed.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = trimmed.Substring(0, eq).Trim();
                string value = trimmed.Substring(eq + 1).Trim();
                if (string.Equals(key, NameKey, StringComparison.OrdinalIgnoreCase))
                {
                    if (value.Length > 0)
                        profile.ProfileName = value;
                }
                else if (string.Equals(key, NotesKey, StringComparison.OrdinalIgnoreCase))
                    profile.Notes = value;
                else
                    TryParseBinding(key, value, profile.Bindings);
            }
            return profile;
        }

        private static string OneLine(string text)
        {
            return (text ?? string.Empty).Replace("\r", string.Empty).Replace('\n', ' ');
        }

        /// <summary>Trims the name and removes control characters, which a line of the file can't hold.</summary>
        public static string SanitizeName(string name)
        {
            var builder = new StringBuilder();
            foreach (char c in name ?? string.Empty)
            {
                if (!char.IsControl(c))
                    builder.Append(c);
            }
            return builder.ToString().Trim();
        }

        /// <summary>
        /// The profile's file name: characters a Windows file name can't hold become '_', trailing
        /// dots and spaces go, and the profile extension is appended.
        /// </summary>
        public static string MakeSafeFileName(string name)
        {
            var builder = new StringBuilder();
            foreach (char c in SanitizeName(name))
                builder.Append("<>:\"/\\|?*".IndexOf(c) >= 0 ? '_' : c);
            string safe = builder.ToString().TrimEnd('.', ' ');
            return (safe.Length > 0 ? safe : "profile") + Localization.StringTable.GetText180();
        }
    }
}
