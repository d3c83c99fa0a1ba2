using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Constants;
using RalnoVan.Interface;
using RalnoVan.View;

namespace RalnoVan.Drawing
{
    /// <summary>
    /// The Bluetooth interferer identifier: while the mouse is over the graph, it shades the
    /// Bluetooth band (2402-2480 MHz, cut to the device's range) in the scheme's Bluetooth
    /// interferer colour.
    /// </summary>
    public class BluetoothInterfererDrawer
    {
        private const int FillAlpha = 96;

        private readonly StyleProvider _styleProvider;
        private readonly ICanvasPixelsCalculator _canvasPixelsCalculator;

        public BluetoothInterfererDrawer(StyleProvider styleProvider, ICanvasPixelsCalculator canvasPixelsCalculator)
        {
            _styleProvider = styleProvider;
            _canvasPixelsCalculator = canvasPixelsCalculator;
        }

        public void Draw(ViewContext viewContext, MouseEventArgs mouseEventArgs, float deviceMinFrequencyMhz, float deviceMaxFrequencyMhz)
        {
            Rectangle rect = viewContext.ItsRectangle;
            if (mouseEventArgs == null || !rect.Contains(mouseEventArgs.Location))
            {
                return;
            }

            float minMhz = Math.Max(BluetoothConstants.MIN_BLUETOOTH_FREQUENCY, deviceMinFrequencyMhz);
            float maxMhz = Math.Min(BluetoothConstants.MAX_BLUETOOTH_FREQUENCY, deviceMaxFrequencyMhz);
            if (maxMhz <= minMhz)
            {
                return;
            }

            float left = _canvasPixelsCalculator.PixelAtMhz(rect, minMhz);
            float right = _canvasPixelsCalculator.PixelAtMhz(rect, maxMhz);
            Color color = _styleProvider.ItsDisplayColorScheme.ItsBluetoothInterfererColor;
            using (var brush = new SolidBrush(Color.FromArgb(FillAlpha, color)))
            using (var pen = new Pen(color))
            {
                viewContext.ItsGraphics.FillRectangle(brush, left, rect.Top, right - left, rect.Height);
                viewContext.ItsGraphics.DrawRectangle(pen, left, rect.Top, right - left, rect.Height - 1);
            }
        }
    }
}
