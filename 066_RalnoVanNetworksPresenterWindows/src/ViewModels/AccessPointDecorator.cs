/*
 * Pairs an IAccessPoint with the values a table row shows for it: a brush, link score, channel
 * text and validity flag, radio label and canonical SSID. All are freely settable and raise no
 * change notification.
 */
using RalnoVan.WiFi.Interfaces;

using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  public class AccessPointDecorator
  {
		public SolidColorBrush ItsColorBrush { get; set; }
		public uint ItsLinkScore { get; set; }
		public IAccessPoint ItsAccessPoint { get; set; }
		public string ItsChannelString { get; set; }
		public bool ItsChannelLinkValidFlag { get; set; }
		public string ItsRadioLabel { get; set; }
		public string ItsCanonicalSsid { get; set; }
  }
}
