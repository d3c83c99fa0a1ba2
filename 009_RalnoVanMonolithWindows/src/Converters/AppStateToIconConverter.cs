/*
 * Turns a TonicAppState into a string for binding, as the ValueConversion attribute declares. The
 * three fields hold one string for each state shown: has data, no adapters and scanning.
 */
using System.Windows;
using System.Windows.Data;

using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Properties;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using Application = System.Windows.Application;

namespace RalnoVan.Monolith.Windows.Converters
{
    [ValueConversion(typeof(TonicAppState), typeof(string))]
    public partial class AppStateToIconConverter : IValueConverter
    {
        #region Fields
        private string _hasData;
        private string _noAdaptors;
        private string _scanning;

        #endregion
    }
}
