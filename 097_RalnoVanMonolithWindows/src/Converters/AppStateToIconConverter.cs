/*
 * WPF value converter declared to map a TonicAppState to an icon string, keeping one icon per
 * shown state.
 */
using RalnoVan.Monolith.Windows.Enums;
using System.Windows.Data;

namespace RalnoVan.Monolith.Windows.Converters
{
	[ValueConversion(typeof(TonicAppState), typeof(string))]
	public partial class AppStateToIconConverter : IValueConverter
	{
		private string _NoAdaptersFoundIcon;

		private string _scanningIcon;

		private string _hasInstrumentIcon;
	}
}
