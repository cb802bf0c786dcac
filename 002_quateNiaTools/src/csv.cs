using System.Collections.Generic;
using System.IO;
using System.Text;

namespace quateNia.Tools
{
    /// <summary>
    /// Reads a comma-separated file one line at a time. A field in double quotes may hold commas,
    /// and "" inside it is one quote.
    /// </summary>
    public class csv
    {
        private string fileName;
        private StreamReader reader;

        public csv(string fileName)
        {
            this.fileName = fileName;
        }

        public void Open()
        {
            reader = new StreamReader(fileName);
        }

        /// <summary>
        /// Returns the fields of the next line, or an empty list at the end of the file.
        /// </summary>
        public List<string> ReadLine()
        {
            List<string> fields = new List<string>();
            string line = reader.ReadLine();
            if (line == null)
            {
                return fields;
            }

            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
