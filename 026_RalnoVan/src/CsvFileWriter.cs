using System;
using System.IO;
using System.Linq;

namespace RalnoVan
{
    /// <summary>
    /// Writes a CSV file row by row (the file is replaced). A field holding a comma, a quote or a
    /// line break is quoted, with its quotes doubled.
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(String path) : base(path)
        {
        }

        public void WriteRow(CsvRow row)
        {
            WriteLine(String.Join(",", row.Select(Quote)));
        }

        private static String Quote(String field)
        {
            field = field ?? String.Empty;
            return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? field : "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
