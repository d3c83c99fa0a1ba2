/*
 * Maps a TonicAppState to display text, as the ValueConversion attribute declares, drawing on one
 * stored string each for the has-data, no-adapters and scanning states.
 */
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Properties;
using RalnoVan.Provisioning.Events;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Data;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Monolith.Windows.Converters
{
    [ValueConversion(typeof(TonicAppState), typeof (string))]
    public partial class AppStateToTextConverter : IValueConverter
    {
        #region Fields

        private string _hasData;
        private string _noAdaptors;
        private string _scanning;

        #endregion
    }
}
