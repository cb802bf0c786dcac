using System;
using System.IO;

namespace quateNia.Tools
{
    /// <summary>
    /// Reads values from a Windows INI file. Section and key names match without regard to case,
    /// and spaces around names and values are trimmed.
    /// </summary>
    public class IniFile
    {
        private string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Returns the first value of key in section, or "" when the file, section or key is missing.
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return "";
            }

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section.Trim(), StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && !line.StartsWith(";"))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(equals + 1).Trim();
                    }
                }
            }
            return "";
        }
    }
}
