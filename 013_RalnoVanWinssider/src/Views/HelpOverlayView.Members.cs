namespace RalnoVan.Winssider.Views
{
    public partial class HelpOverlayView
    {
        /// <summary>
        /// The imported view model becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _helpOverlayViewModel;
        }
    }
}
