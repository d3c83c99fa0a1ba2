using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.Inssider.Windows.Views
{
    public partial class BannerDetailsView
    {
        /// <summary>
        /// The region manager that the banner's links navigate.
        /// </summary>
        [Import]
        private IRegionManager RegionManager { get; set; }
    }
}
