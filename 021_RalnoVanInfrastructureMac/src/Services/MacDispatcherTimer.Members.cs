using System;
using Foundation;

namespace RalnoVan.Infrastructure.Mac.Services
{
   public partial class MacDispatcherTimer
   {
      /// <summary>
      /// Starts a repeating timer whose ticks arrive on the main thread.
      /// </summary>
      public void Start()
      {
         Stop();
         _timer = NSTimer.CreateRepeatingScheduledTimer(Interval, t => Tick?.Invoke(this, EventArgs.Empty));
      }

      public void Stop()
      {
         if (_timer == null)
         {
            return;
         }
         _timer.Invalidate();
         _timer.Dispose();
         _timer = null;
      }

      public void Dispose()
      {
         Stop();
      }
   }
}
