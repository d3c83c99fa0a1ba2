/*
 * Gathers menu parts through MEF: one UpdateMenuItem and every exported IMenuLoaderService.
 * OnImportsSatisfied runs only after both have been set.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.PubSubEvents;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Utils;
using RalnoVan.Monolith.Windows.Services.Menu;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Provisioning.Events;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export]
    public partial class TonicMenuService : IPartImportsSatisfiedNotification
    {
        #region Menu Items

        [Import]
        internal UpdateMenuItem updateMenuItem;

        /// <summary>
        /// [ImportMany] gives an empty sequence rather than failing when no loader is exported, and
        /// the order of the loaders is not fixed.
        /// </summary>
        [ImportMany]
        internal IEnumerable<IMenuLoaderService> menuLoaderServices;
        #endregion
    }
}
