/*
 * Licence service for this application, built on InssiderLicenseService.
 * WinssiderOfficeLicenseService extends it and is exported in its place.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.Winssider.ViewModels;
using Microsoft.Practices.Prism.ViewModel;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Winssider.Services
{
    public class WinssiderLicenseService: InssiderLicenseService
    {
        /// <summary>
        /// Lazy defers creating the About view model until Value is first read.
        /// </summary>
        [Import]
        protected Lazy<AboutWindowViewModel> _helpAboutViewModel;

        [Import, UsedImplicitly]
        private WinssiderAnalyticsService _ralnoVanAnalyticsService = null;
    }
}
