// Stand-in for AMS.Profile's Ini class, which no package registry serves. It holds only the
// members this project calls and reads the INI file for real.
using System;
using System.IO;

namespace AMS.Profile
{
    public class Ini
    {
        /// <summary>
        /// Path to the INI file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Returns the entry's value as a string, or null when the file, the section or the entry
        /// is missing. Section and entry names are matched ignoring case.
        /// </summary>
        public object GetValue(string section, string entry)
        {
            if (!File.Exists(Name))
            {
                return null;
            }
            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(Name))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int equals = line.IndexOf('=');
                if (inSection && equals > 0 && string.Equals(line.Substring(0, equals).Trim(), entry, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equals + 1).Trim();
                }
            }
            return null;
        }
    }
}
