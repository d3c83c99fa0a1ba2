/*
 * Turns a numeric reason code into its text meaning by looking it up in
 * ReasonCodeMeaningConverter.REASON_CODE_MEANING. Null, or a code not in that table, gives an
 * empty string, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.NetworksPresenter.Windows.Helpers;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(int?), typeof(string))]
  public class WiFiReasonCodeToStringConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value == null)
        return string.Empty;

      // A non-null int? arrives boxed as int, so the cast works. Checking for the key first sends
      // unknown codes to the empty-string return before they reach the indexer.
      if (!ReasonCodeMeaningConverter.REASON_CODE_MEANING.ContainsKey((int)value))
        return string.Empty;

      return ReasonCodeMeaningConverter.REASON_CODE_MEANING[(int)value];
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
