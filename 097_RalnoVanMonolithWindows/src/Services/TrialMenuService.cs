/*
 * Trial menu loader exported under IMenuLoaderService like the file and tools menu loaders, so it
 * is gathered with them by any import of that contract. It keeps the menu service, the current
 * user, the trial menu item and a get-only preferred top-level position.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Monolith.Windows.Views;
using System.ComponentModel.Composition;
using WPFLocalizeExtension.Engine;
using RalnoVan.Infrastructure.Windows;
using Exception = System.Exception;
using RalnoVan.Windows;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export(typeof(IMenuLoaderService))]
    public partial class TrialMenuService : IMenuLoaderService
    {
        /// <summary>
        /// Internal and readonly, so other types in the assembly can use this menu service but it
        /// is fixed once the constructor has run.
        /// </summary>
        internal readonly IMenuService ItsMenuService;

        /// <summary>
        /// Readonly, so the same User object is held for the service's whole lifetime, and it can
        /// only be assigned in a constructor.
        /// </summary>
        private readonly User _user;

        /// <summary>
        /// Not readonly, so the trial menu item can be created or replaced after construction.
        /// </summary>
        private TrialMenuItem _trialMenuItem;
        //Defines what the temporal (horizontal) right-to-left position of this top-level menu item should be in the UI.
        public int ItsTopLevelPreferredPosition { get; }
    }
}
