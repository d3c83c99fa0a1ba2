namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public partial class SizeParameters
    {
        /// <summary>
        /// The older two-argument form: the pixel size as given, at a scaling factor of 1.
        /// </summary>
        public SizeParameters(int width, int height)
            : this(width, height, 1.0)
        {
        }
    }
}
