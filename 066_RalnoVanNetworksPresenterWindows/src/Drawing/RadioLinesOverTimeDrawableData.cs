/*
 * Keeps what is needed to draw a network data group's lines over time: the group, a fixed time
 * span and a RadioStore. Only the size parameters are not readonly, so they alone can change after
 * construction.
 */
using System;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Infrastructure;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Settings;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using System.Windows.Threading;


namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public partial class RadioLinesOverTimeDrawableData : IDrawableData
	{
		private readonly INetworkDataGroup _network;
		private readonly TimeSpan _timeSpan;
		private SizeParameters _sizeParams;
		private readonly RadioStore _radioStore;
	}
}
