/*
 * Supplies a timer to MEF under the IDispatcherTimer contract, holding a Foundation NSTimer, an
 * interval and a Tick event. The part is non-shared, so every import receives its own instance.
 * The type is also disposable, so each owner can release its own timer.
 */
using Foundation;
using RalnoVan.Infrastructure.Interfaces;
using System;
using System.ComponentModel.Composition;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Infrastructure.Mac.Services
{
      #region  --------> MacDispatcherTimer...................................................................

   [Export(typeof(IDispatcherTimer))]
   [PartCreationPolicy(CreationPolicy.NonShared)]
   public partial class MacDispatcherTimer : IDispatcherTimer, IDisposable
   {
      #region Properties

      public TimeSpan      Interval { get; set; }

      #endregion

      #region Members

      private NSTimer      _timer;
      private TimeSpan     _interval;
      private EventHandler _evtTick;

      #endregion

      #region Event Handlers

      public event EventHandler Tick;

      #endregion
   }


   #endregion
}
