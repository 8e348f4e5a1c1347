/*
 * Loads the ini file's lines once, in the constructor, and answers every read from that in-memory
 * list, so later changes made to the file by others are not seen. A key is found by walking the
 * lines: each section header switches matching on or off, and inside the wanted section the first
 * non-comment line whose text before the first "=" trims to the key wins. SetValue changes the
 * list and then rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ltbasesdk
{
    /// <summary>
    /// Reads and writes an ini file: "[section]" headers, "key=value" lines split at the first
    /// "=", ";" or "#" comments, UTF-8. SetValue writes the whole file back, keeping other lines.
    /// </summary>
    public class ConfigAccess
    {
        private readonly string path;
        private readonly List<string> lines;

        public ConfigAccess(string path)
        {
            this.path = path;
            // Throws if the file does not exist; the constructor never creates it.
            lines = new List<string>(File.ReadAllLines(path, Encoding.UTF8));
        }

        public string GetString(string section, string key, string def)
        {
            int index = Find(section, key);
            if (index < 0)
            {
                return def;
            }
            string line = lines[index];
            // The value is everything after the first "=", trimmed, so "a = b=c" read under key
            // "a" gives "b=c".
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public void SetValue(string section, string key, string value)
        {
            int index = Find(section, key);
            if (index >= 0)
            {
                // The line is rewritten as bare key=value, which drops its original spacing.
                lines[index] = key + "=" + value;
            }
            else
            {
                int header = lines.FindIndex(l => l.Trim() == "[" + section + "]");
                if (header < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // A new key goes at the end of its section, just before the next header line
                    // or at the end of the file.
                    int end = header + 1;
                    while (end < lines.Count && !lines[end].Trim().StartsWith("["))
                    {
                        end++;
                    }
                    lines.Insert(end, key + "=" + value);
                }
            }
            // Written as UTF-8 without a byte order mark.
            File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
        }

        /// <summary>Index of the key's line inside the section, or -1.</summary>
        private int Find(string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Lines before the first header belong to no section and never match.
                    inSection = line.Substring(1, line.Length - 2).Trim() == section;
                }
                else if (inSection && !line.StartsWith(";") && !line.StartsWith("#") && line.Contains("=")
                    && line.Substring(0, line.IndexOf('=')).Trim() == key)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
