/*
 * Code-behind for a UserControl exported to MEF; it receives its view model by property injection
 * and tracks disposal with a flag.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Properties;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Services.Menu;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Infrastructure.Windows;

namespace RalnoVan.Inssider.Windows.Views
{
   [Export]
   public partial class NetPromoterScoreView : UserControl, IDisposable
   {
      bool _isDisposed;

      /// <summary>
      /// MEF sets this through the internal setter, and the private getter limits reads to this
      /// control.
      /// </summary>
      [Import]
      internal NetPromoterScoreViewModel ViewModel { private get; set; }
   }
}
