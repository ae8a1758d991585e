// Stand-in for the Win32 private-profile functions of kernel32 (GetPrivateProfileString,
// GetPrivateProfileSection, GetPrivateProfileSectionNames, WritePrivateProfileString), which do not
// exist outside Windows. It reads and writes the INI file itself, with the same results and return
// values as the callers expect of the Win32 functions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Vallalia.Stubs.Win32
{
    public static class PrivateProfile
    {
        private static readonly object Sync = new object();

        private sealed class Line
        {
            public string Text;
            public string Section;
            public string Key;
            public string Value;
        }

        private static List<Line> Load(string fileName)
        {
            var lines = new List<Line>();
            if (!File.Exists(fileName))
                return lines;
            foreach (var raw in File.ReadAllLines(fileName, Encoding.Default))
            {
                var line = new Line { Text = raw };
                var t = raw.Trim();
                if (t.StartsWith("[", StringComparison.Ordinal) && t.IndexOf(']') > 0)
                    line.Section = t.Substring(1, t.IndexOf(']') - 1).Trim();
                else if (!t.StartsWith(";", StringComparison.Ordinal) && t.IndexOf('=') > 0)
                {
                    line.Key = t.Substring(0, t.IndexOf('=')).Trim();
                    line.Value = t.Substring(t.IndexOf('=') + 1).Trim();
                }
                lines.Add(line);
            }
            return lines;
        }

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>The entries (key lines) of a section, in file order; null when the section is missing.</summary>
        private static List<Line> Entries(List<Line> lines, string section, out int headerIndex, out int endIndex)
        {
            headerIndex = lines.FindIndex(l => l.Section != null && Same(l.Section, section));
            endIndex = lines.Count;
            if (headerIndex < 0)
                return null;
            var result = new List<Line>();
            for (int i = headerIndex + 1; i < lines.Count; i++)
            {
                if (lines[i].Section != null)
                {
                    endIndex = i;
                    break;
                }
                if (lines[i].Key != null)
                    result.Add(lines[i]);
            }
            return result;
        }

        private static string Unquote(string value)
        {
            if (value.Length > 1 && ((value[0] == '"' && value[value.Length - 1] == '"') || (value[0] == '\'' && value[value.Length - 1] == '\'')))
                return value.Substring(1, value.Length - 2);
            return value;
        }

        /// <summary>Copies text into a buffer of size characters; returns the characters copied.</summary>
        private static uint CopyList(IEnumerable<string> items, IntPtr buffer, uint size)
        {
            var text = string.Concat(items.Select(s => s + "\0"));
            if (size < 2)
                return 0;
            bool truncated = text.Length + 1 > size;
            if (truncated)
                text = text.Substring(0, (int)size - 2) + "\0";
            var bytes = Encoding.Default.GetBytes(text + "\0");
            Marshal.Copy(bytes, 0, buffer, Math.Min(bytes.Length, (int)size));
            return truncated ? size - 2 : (uint)text.Length;
        }

        public static uint GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, uint size, string fileName)
        {
            lock (Sync)
            {
                var lines = Load(fileName);
                string value = defaultValue ?? string.Empty;
                if (section != null && key != null)
                {
                    var entry = Entries(lines, section, out _, out _)?.FirstOrDefault(l => Same(l.Key, key));
                    if (entry != null)
                        value = Unquote(entry.Value);
                }
                else if (section != null)
                    value = string.Join("\0", Entries(lines, section, out _, out _)?.Select(l => l.Key) ?? new string[0]);
                else
                    value = string.Join("\0", lines.Where(l => l.Section != null).Select(l => l.Section));

                returnedString.Clear();
                if (size == 0)
                    return 0;
                if (value.Length > size - 1)
                    value = value.Substring(0, (int)size - 1);
                returnedString.Append(value);
                return (uint)value.Length;
            }
        }

        public static uint GetPrivateProfileSection(string section, IntPtr returnedString, uint size, string fileName)
        {
            lock (Sync)
            {
                var entries = Entries(Load(fileName), section, out _, out _) ?? new List<Line>();
                return CopyList(entries.Select(l => l.Key + "=" + l.Value), returnedString, size);
            }
        }

        public static uint GetPrivateProfileSectionNames(IntPtr returnedString, uint size, string fileName)
        {
            lock (Sync)
            {
                return CopyList(Load(fileName).Where(l => l.Section != null).Select(l => l.Section), returnedString, size);
            }
        }

        public static bool WritePrivateProfileString(string section, string key, string value, string fileName)
        {
            if (section == null)
                return false;
            lock (Sync)
            {
                var lines = Load(fileName);
                var entries = Entries(lines, section, out var header, out var end);
                if (key == null)
                {
                    if (header >= 0)
                        lines.RemoveRange(header, end - header);
                }
                else if (value == null)
                {
                    var entry = entries?.FirstOrDefault(l => Same(l.Key, key));
                    if (entry != null)
                        lines.Remove(entry);
                }
                else
                {
                    var entry = entries?.FirstOrDefault(l => Same(l.Key, key));
                    if (entry != null)
                        entry.Text = entry.Key + "=" + value;
                    else
                    {
                        if (header < 0)
                        {
                            lines.Add(new Line { Text = "[" + section + "]", Section = section });
                            end = lines.Count;
                        }
                        else
                        {
                            // new keys follow the last entry of the section, before trailing blank lines
                            while (end - 1 > header && lines[end - 1].Key == null && lines[end - 1].Text.Trim().Length == 0)
                                end--;
                        }
                        lines.Insert(end, new Line { Text = key + "=" + value, Key = key, Value = value });
                    }
                }
                File.WriteAllText(fileName, string.Concat(lines.Select(l => l.Text + "\r\n")), Encoding.Default);
                return true;
            }
        }
    }
}
