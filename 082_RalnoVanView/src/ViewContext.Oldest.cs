using System.Drawing;

namespace RalnoVan.View
{
    /// <summary>
    /// The oldest views' context (SpectrumAnalyzerView and the views on it): made with the view's own
    /// ColorScheme, which they read back as MyColorScheme, and the graphics and graph rectangle under
    /// their older names.
    /// </summary>
    public partial class ViewContext
    {
        private readonly ColorScheme myColorScheme;

        public ViewContext(Graphics graphics, ColorScheme colorScheme, Rectangle graphRect)
            : this(graphics, (RalnoVan.Chrome.AbstractColorScheme)null, graphRect)
        {
            myColorScheme = colorScheme;
        }

        public ColorScheme MyColorScheme
        {
            get { return myColorScheme; }
        }

        public Graphics MyGraphics
        {
            get { return ItsGraphics; }
        }

        public Rectangle MyGraphRectangle
        {
            get { return ItsRectangle; }
        }
    }
}
