namespace RalnoVan.View
{
    using System.Drawing;
    using System.Windows.Forms;
    using RalnoVan.Chrome;
    using RalnoVan.Diagnostics.IoC;
    using Ninject;

    /// <summary>
    /// The level meter at the right of the device-finder unit: a plain bar in the display colour
    /// scheme, framed inside its padding (DeviceFinderView aligns its bottom padding with the graph's).
    /// </summary>
    public class VuMeter : UserControl
    {
        private StyleProvider _styleProvider;

        public VuMeter()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// Takes the colours of the current display colour scheme and repaints.
        /// </summary>
        public void ResetColorScheme()
        {
            _styleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
            BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            ForeColor = _styleProvider.ItsDisplayColorScheme.ItsGraphGridColor;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var bar = new Rectangle(Padding.Left, Padding.Top,
                                    Width - Padding.Horizontal - 1, Height - Padding.Vertical - 1);
            if (bar.Width <= 0 || bar.Height <= 0)
                return;
            using (var pen = new Pen(ForeColor))
            {
                e.Graphics.DrawRectangle(pen, bar);
            }
        }
    }
}
