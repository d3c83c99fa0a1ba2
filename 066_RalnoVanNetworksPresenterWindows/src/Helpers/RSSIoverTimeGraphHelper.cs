/*
 * Declares a public class with no members, so it holds no state and does nothing when created.
 */
using System.Windows;
using System.Windows.Media;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Extensions;
using Brushes = System.Windows.Media.Brushes;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
	public class RssiOverTimeGraphHelper
	{

	}
}
