/*
 * Keeps what is needed to draw one network data group as lines over time: the group, a fixed time
 * span, an access point colour provider and a selected access point. The size parameters are the
 * only field not marked readonly, so they can be replaced after construction.
 */
using System;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Infrastructure;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Settings;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using System.Windows.Threading;


namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public partial class EssidLinesOverTimeDrawableData : IDrawableData
	{
		private readonly INetworkDataGroup _networkDataGroup;
		private SizeParameters _sizeParams;
		private readonly TimeSpan _timeSpan;
		private readonly AccessPointColorProvider _accessPointColorProvider;
		private readonly IAccessPoint _selectedChannelNetwork;
	}
}
