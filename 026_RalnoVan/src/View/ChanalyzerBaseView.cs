using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// Base of the program's tab views. A view names itself, says whether it joins the view
    /// collection, and says what it gives the report builder (an image, a table or text, and the
    /// time range they cover); by default it gives an image of itself and no table.
    /// </summary>
    public class ChanalyzerBaseView : UserControl
    {
        private string _reportText = string.Empty;

        /// <summary>The name shown on the view's tab.</summary>
        public virtual string DisplayedName
        {
            get { return Name; }
        }

        /// <summary>True when the view joins the view collection.</summary>
        public virtual bool AddToCollection
        {
            get { return true; }
        }

        public virtual TableType TableType
        {
            get { return TableType.None; }
        }

        /// <summary>The text a report shows when the user has written none.</summary>
        public virtual string DefaultReportText
        {
            get { return string.Empty; }
        }

        /// <summary>The user's description of the view for a report.</summary>
        public virtual string ReportText
        {
            get { return _reportText.Length == 0 ? DefaultReportText : _reportText; }
            set { _reportText = value ?? string.Empty; }
        }

        public virtual DateTime ReportHeadTime
        {
            get { return DateTime.MinValue; }
        }

        public virtual DateTime ReportTailTime
        {
            get { return DateTime.MinValue; }
        }

        public virtual bool IsReportable()
        {
            return false;
        }

        public virtual ReportType MyReportType()
        {
            return ReportType.Chart;
        }

        /// <summary>The view drawn at the given size; the base draws the control as it stands.</summary>
        public virtual Image GetReportImage(bool xAxisVisible, ColorScheme scheme, int width, int height)
        {
            var image = new Bitmap(width, height);
            DrawToBitmap(image, new Rectangle(0, 0, width, height));
            return image;
        }

        /// <summary>The view's table for a report, row by row; null when it has none.</summary>
        public virtual string[][] GetReportHtmlTable()
        {
            return null;
        }
    }
}
