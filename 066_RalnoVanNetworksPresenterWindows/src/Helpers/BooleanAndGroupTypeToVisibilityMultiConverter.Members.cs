using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class BooleanAndGroupTypeToVisibilityMultiConverter
    {
        /// <summary>
        /// Visible only when every bool among the values is true and every group type among them
        /// is the one the parameter names (a GroupType or its name); Hidden otherwise, as the
        /// all-bools converter beside it.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            GroupType groupType = parameter is GroupType type ? type : (GroupType)System.Enum.Parse(typeof(GroupType), parameter.ToString());
            return values.OfType<bool>().All(a => a) && values.OfType<GroupType>().All(g => g == groupType)
                ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
