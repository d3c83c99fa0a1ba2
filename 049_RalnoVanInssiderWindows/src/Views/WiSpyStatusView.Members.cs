namespace RalnoVan.Inssider.Windows.Views
{
    public partial class WiSpyStatusView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public WiSpyStatusView()
        {
            InitializeComponent();
        }
    }
}
