/*
 * Table layout panel that turns on double-buffered, user-drawn painting in its constructor to cut
 * flicker when it redraws.
 */
using System.Windows.Forms;

namespace RalnoVan.ReportBuilder.View
{
    public class FFTableLayoutPanel : TableLayoutPanel
    {
        public FFTableLayoutPanel()
        {
            base.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            base.DoubleBuffered = true;
        }
    }
}
