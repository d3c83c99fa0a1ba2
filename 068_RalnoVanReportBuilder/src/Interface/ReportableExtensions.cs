using System.Drawing;
using System.Security.Cryptography;
using System.Text;

namespace RalnoVan.ReportBuilder.Interface
{
    /// <summary>
    /// The report blocks' ways of asking a reportable view for its picture and data, answered from the members
    /// the view declares (<see cref="IReportable.GetCurrentViewSnapshotForReport" />, <see cref="IReportable.ItsReportData" />).
    /// </summary>
    public static class ReportableExtensions
    {
        public static Image GetReportImage(this IReportable reportable, int width, int height)
        {
            return reportable.GetCurrentViewSnapshotForReport(width, height);
        }

        public static Image CreateReportImage(this IReportable reportable, int width, int height)
        {
            return reportable.GetCurrentViewSnapshotForReport(width, height);
        }

        /// <summary>
        /// A snapshot of the view's report data as the table block reads it. A view's table content is filled when
        /// its snapshot is taken, so read this after <see cref="GetReportImage" />.
        /// </summary>
        public static ReportableData GetReportData(this IReportable reportable)
        {
            ReportData data = reportable.ItsReportData ?? new ReportData();
            return new ReportableData
            {
                basename = data.ItsBaseName,
                namestring = data.ItsTitle,
                data_save_time = data.ItsTimestamp,
                dat = data.ItsTableContents,
                datahash = HashOf(data.ItsTableContents)
            };
        }

        /// <summary>
        /// The property name a block raises after re-reading its view: empty, i.e. every property.
        /// </summary>
        public static string RaiseAllPropertiesChanged(this IReportable reportable)
        {
            return string.Empty;
        }

        /// <summary>
        /// Hex SHA-1 of the cells, row by row (a cell ends with a unit separator, a row with a record separator), so
        /// two tables hash alike only when every cell matches; no table hashes to the empty string.
        /// </summary>
        private static string HashOf(string[][] table)
        {
            if (table == null)
                return string.Empty;

            StringBuilder text = new StringBuilder();
            foreach (string[] row in table)
            {
                if (row != null)
                {
                    foreach (string cell in row)
                        text.Append(cell).Append('\u001f');
                }
                text.Append('\u001e');
            }

            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
                StringBuilder hex = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    hex.Append(b.ToString("x2"));
                return hex.ToString();
            }
        }
    }

    /// <summary>
    /// What <see cref="ReportableExtensions.GetReportData" /> hands a table block.
    /// </summary>
    public sealed class ReportableData
    {
        public string basename;
        public string namestring;
        public string datahash;
        public string data_save_time;
        public string[][] dat;
    }
}
