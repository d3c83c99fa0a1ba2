/*
 * Specializes BottomNetworkView for the 5 GHz band with a right-aligned Y axis.
 */
using System;

using AppKit;
using CoreGraphics;
using Foundation;

using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.UI {
   [Register("FiveGhzView")]
   public class FiveGhzView : BottomNetworkView {
      //--Constructors--
      public FiveGhzView(IntPtr handle) : base(handle) {
         InitializeVariables();
      }

      [Export("initWithCoder:")]
      public FiveGhzView(NSCoder coder) : base(coder) {
         InitializeVariables();
      }

		//--Methods--
		private void InitializeVariables() {
			// Setting the alignment and the band must come before InitializeIllustrators, because
			// the axis illustrators take _channelBand when they are created; Right gives a
			// 10-point left margin and a 35-point right margin.
			ItsNetworkGraphYAxisAlignment = NetworkGraphYAxisAlignmentEnum.Right;
			_channelBand = ChannelBand.FiveGhz;
         InitializeIllustrators();
		}
	}
}
