using System;
using System.IO;
using System.Text;

namespace RalnoVan
{
    /// <summary>
    /// Reads a CSV file row by row. A field may be quoted; inside quotes a comma is kept and a
    /// doubled quote stands for one quote.
    /// </summary>
    public class CsvFileReader : StreamReader
    {
        public CsvFileReader(String path) : base(path)
        {
        }

        /// <summary>
        /// Replaces the row's fields with those of the next non-empty line; false at the end of the file.
        /// </summary>
        public bool ReadRow(CsvRow row)
        {
            String line;
            do
            {
                line = ReadLine();
                if (line == null)
                    return false;
            } while (line.Length == 0);

            row.Clear();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < line.Length && line[i + 1] == '"')
                        field.Append(line[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            row.Add(field.ToString());
            return true;
        }
    }
}
