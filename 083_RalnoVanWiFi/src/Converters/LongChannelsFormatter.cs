using System.ComponentModel.Composition;

using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Converters
{
	/// <summary>
	/// Channel formatter that plugs in through the IChannelsFormatter interface.
	/// </summary>
	public partial class LongChannelsFormatter : IChannelsFormatter
	{
	}
}
