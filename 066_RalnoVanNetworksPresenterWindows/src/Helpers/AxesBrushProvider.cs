/*
 * Shared through a MEF export, it holds a map from unsigned integer keys to solid brushes plus one
 * selected-SSID brush, both internal and writable by other classes in the assembly.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using System.Collections.Concurrent;
using BrushConverter = System.Windows.Media.BrushConverter;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
  [Export]
	public class AxesBrushProvider
	{
		/// <summary>
		/// Starts empty; reading an absent key through the indexer throws KeyNotFoundException.
		/// </summary>
		internal Dictionary<uint, SolidColorBrush> ItsChannelColors = new Dictionary<uint, SolidColorBrush>();

		internal SolidColorBrush _selectedSsidBrush;
	}
}
