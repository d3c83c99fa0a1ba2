/*
 * Holds a text report's string content and always reports its kind as Text.
 */
namespace RalnoVan.ReportBuilder.Models
{
    public class TextReport : IReport
    {
        string _its_text;
        public ReportType ItsReportType
        {get{return ReportType.Text;}}
        /// <summary>
        /// String equality compares contents, so an identical text leaves the field unchanged.
        /// </summary>
        public string ItsText
        {get{return _its_text;}set{if (value == _its_text) return;_its_text = value;}}
    }
}
