using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.Monolith.Windows.ViewModels;

namespace RalnoVan.Monolith.Windows.Converters
{
    /// <summary>
    ///     Will use a converter to binding the Ellips to the SweepDevice Conenction.
    ///     This is basically a healthbar sweepdevice connection.
    /// </summary>
    public partial class AppStateToColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// These backing fields are not read by the auto-properties below.
        /// </summary>
        private SolidColorBrush _processingBrush;
        private SolidColorBrush _successBrush;
        private SolidColorBrush _failureBrush;

        /// <summary>
        ///     A lighter version of the success brush.
        /// </summary>
        public SolidColorBrush ItsProcessingBrush { get; set; }

        /// <summary>
        ///     The success brush.
        /// </summary>
        public SolidColorBrush ItsSuccessBrush { get; set; }

        /// <summary>
        ///     The failure brush.
        /// </summary>
        public SolidColorBrush ItsFailureBrush { get; set; }
    }
}
