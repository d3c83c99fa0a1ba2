namespace RalnoVan.Chrome
{
    public partial class StyleProvider
    {
        /// <summary>
        /// The scheme the user picked from the menu; it replaces the display scheme, so views that read
        /// ItsDisplayColorScheme redraw with it.
        /// </summary>
        public AbstractColorScheme CustomColorScheme
        {
            get { return ItsDisplayColorScheme; }
            set { ItsDisplayColorScheme = value; }
        }

        /// <summary>
        /// The image scheme the user picked; it replaces the display image scheme.
        /// </summary>
        public IImageScheme CustomImageScheme
        {
            get { return ItsDispalyImageScheme; }
            set { ItsDispalyImageScheme = value; }
        }

        /// <summary>
        /// The colour scheme on screen now.
        /// </summary>
        public AbstractColorScheme ColorScheme
        {
            get { return ItsDisplayColorScheme; }
        }
    }
}
