/*
 * Color scheme that draws both axes, the labels and the table text in lime.
 */
#pragma warning disable 1591

using System.Drawing;

namespace RalnoVan.View
{
    public class GeekLoveColorScheme : ColorScheme
    {
        public GeekLoveColorScheme()
        {
            XAxisColor = YAxisColor = LabelForeColor = TableForeColor = Color.Lime;
        }
    }
}
