/*
 * Winssider's license service, built on InssiderLicenseService's license state, which also imports
 * the About window view model and the analytics service.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.LicenseModule.Models;
using RalnoVan.License.Windows.Views;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Leanalytics;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Winssider.Services
{
    public partial class WinssiderLicenseService : InssiderLicenseService
    {
        /// <summary>
        /// Lazy import: MEF creates the view model only when Value is first read, not when this
        /// service is composed.
        /// </summary>
        [Import]
        protected Lazy<AboutWindowViewModel> _helpAboutViewModel;
        [Import, RalnoVan.Infrastructure.Properties.UsedImplicitlyAttribute]
        private WinssiderAnalyticsService _winssiderAnalyticsService;
    }
}
