using RalnoVan.Infrastructure.Windows.UI;

namespace RalnoVan.Winssider
{
    public partial class OfficeUIComposer
    {
        /// <summary>
        /// Puts the imported dashboard into the shell's main content region, then the edition's own views.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _regionManager.SetUpView(MainRegionNames.MainContentRegion, _dashboardView);
            SetUpAppSpecificViews();
        }

        /// <summary>
        /// None of this composer's files imports a view of its own, so it places none beside the shared ones.
        /// </summary>
        protected override void SetUpAppSpecificViews()
        {
        }
    }
}
