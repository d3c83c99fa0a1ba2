/*
 * A bottom network view for the 2.4 GHz channel band with its y axis aligned left. Initialize sets
 * the alignment and band first, and only then calls InitializeIllustrators.
 */
using System;
using CoreGraphics;
using Foundation;
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.Infrastructure.Mac.Services;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   [Register("TwoGhzView")]
   public class TwoGhzView : BottomNetworkView
   {
      public TwoGhzView(IntPtr handle) : base(handle)
      {
         Initialize();
      }

      [Export("initWithCoder:")]
      public TwoGhzView(NSCoder coder) : base(coder)
      {
         Initialize();
      }

      void Initialize()
      {
         ItsNetworkGraphYAxisAlignment = NetworkGraphYAxisAlignmentEnum.Left;
         _channelBand = ChannelBand.GHz2_4;
         InitializeIllustrators();
      }
   }
}
