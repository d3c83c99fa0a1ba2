/*
 * Abstract base for the application's bootstrapper. It is built on the shared RalnoVan
 * Bootstrapper and leaves the choice of analytics keys and log handlers to each edition's derived
 * bootstrapper.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mvvm;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.AttachedBehaviors;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.Inssider.Office.AppState;
using RalnoVan.Leanalytics.Helper;
using RalnoVan.Leanalytics.Helper.Windows;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Leanalytics.LogHandlers;
using RalnoVan.LicenseModule;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Winssider.Helpers;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Winssider.Windows.Views;
using Inssider.Filters.Windows.Views;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Filters.Windows.Views;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFiFrontend.Windows;

namespace RalnoVan.Winssider.Services
{
    public abstract class BaseBootstrapper : RalnoVan.Infrastructure.Windows.Bootup.Bootstrapper
    {
        /// <summary>
        /// Each edition supplies its own analytics keys here.
        /// </summary>
        protected abstract void ComposeAnalyticsKeys();

        /// <summary>
        /// Each edition sets up its own loggers here. Both hooks are abstract, so a concrete
        /// bootstrapper must implement them.
        /// </summary>
        protected abstract void ComposeLoggers();
    }
}
