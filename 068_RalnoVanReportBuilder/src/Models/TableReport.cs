/*
 * Holds table report content as rows of cell objects, and always reports its kind as Table.
 */
using System.Collections.Generic;

namespace RalnoVan.ReportBuilder.Models
{
    public class TableReport : IReport
    {
        IEnumerable<IEnumerable<object>> _its_table;
        public ReportType ItsReportType
        {get{return ReportType.Table;}}
        /// <summary>
        /// Stores the new rows only when Equals says they differ from the current ones.
        /// </summary>
        public IEnumerable<IEnumerable<object>> ItsTable
        {get{return _its_table;}set{if (value.Equals(_its_table)) return;_its_table = value;}}
    }
}
