using System.Drawing;
using RalnoVan.Chrome;

namespace RalnoVan.View
{
    /// <summary>
    /// This class contains the objects used to converse with
    /// the ColorScheme, it allows easy grouping and modifitation
    /// if required.
    /// </summary>
    public partial class ViewContext
    {
        /// <summary>
        /// Fixed at construction. The graphics, rectangle and label sizes can be replaced later.
        /// </summary>
        private readonly AbstractColorScheme itsColorScheme;
        private Graphics itsGraphics;
        private float itsLabelHeight;
        private float itsLabelWidth;
        private Rectangle itsRectangle;

        /// <summary>
        /// Construct an empty ViewContext.
        /// </summary>
        /// <param name="graphics">
        /// The drawing context.
        /// </param>
        /// <param name="colorScheme">
        /// A ColorScheme object governing the colors of the view.
        /// </param>
        public ViewContext(Graphics graphics, AbstractColorScheme colorScheme)
        {
            ItsGraphics = graphics;
            itsColorScheme = colorScheme;
            // Stays Rectangle.Empty, with zero width and height, until a caller supplies one.
            // Graph code that scales by its size then collapses to a single point.
            ItsRectangle = Rectangle.Empty;
        }

        /// <summary>
        /// With a populated graphRect.
        /// </summary>
        /// <param name="graphics">
        /// The drawing context.
        /// </param>
        /// <param name="colorScheme">
        /// A ColorScheme object governing the colors of the view.
        /// </param>
        /// <param name="graphRect">
        /// The rectangle which shall contain the drawn graph, exclusive of
        /// other elements like labels.
        /// </param>
        public ViewContext(Graphics graphics, AbstractColorScheme colorScheme, Rectangle graphRect)
            : this(graphics, colorScheme)
        {
            // The chained constructor runs first, so this overwrites the Empty rectangle it set.
            ItsRectangle = graphRect;
        }

        public AbstractColorScheme ItsColorScheme
        {
            get { return itsColorScheme; }
        }

        public Graphics ItsGraphics
        {
            get { return itsGraphics; }
            set { itsGraphics = value; }
        }

        public float ItsLabelHeight
        {
            get { return itsLabelHeight; }
            set { itsLabelHeight = value; }
        }

        public float ItsLabelWidth
        {
            get { return itsLabelWidth; }
            set { itsLabelWidth = value; }
        }

        public Rectangle ItsRectangle
        {
            get { return itsRectangle; }
            set { itsRectangle = value; }
        }
    }
}
