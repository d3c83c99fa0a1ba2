/*
 * WPF binding converter from TonicAppState to display text, with one text field each for no
 * adapters, scanning and instrument found.
 */
using RalnoVan.Monolith.Windows.Enums;
using System.Windows.Data;

namespace RalnoVan.Monolith.Windows.Converters
{
	[ValueConversion(typeof(TonicAppState), typeof(string))]
	public partial class AppStateToTextConverter : IValueConverter
	{
		private string _NoAdaptersFoundText;

		private string _scanningText;

		private string _hasInstrumentText;
	}
}
