/*
 * Supplies a light color set for printed output: white backgrounds, black border, axes and labels,
 * gray overlay text, max line and config fill, and transmitters not drawn white on black.
 */
using System.Drawing;

namespace RalnoVan.View
{
    public class PrintColorScheme : ColorScheme
    {
        public PrintColorScheme()
        {
            BackColor = Color.White;
            GraphBackColor = Color.White;
            GraphBorderColor = Color.Black;
            OverlayFillColor = Color.White;
            OverlayTextColor = Color.FromArgb(100, 100, 100);
            XAxisColor = Color.Black;
            YAxisColor = XAxisColor;
            LabelForeColor = XAxisColor;
            MaxLineColor = Color.FromArgb(200, 200, 200);
            ConfigFillColor = Color.FromArgb(240, 240, 240);
            TransmittersWhiteOnBlack = false;
        }
    }
}
