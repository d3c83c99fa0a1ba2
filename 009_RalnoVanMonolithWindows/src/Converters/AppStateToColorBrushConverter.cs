using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.Monolith.Windows.Converters
{
    /// <summary>
    /// Returns a color brush to represent the application state.
    /// </summary>
    public class AppStateToColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// Each brush is a plain settable property, normally set in XAML, and one left unset stays
        /// null. A brush that is not frozen belongs to the thread that created it.
        /// </summary>
        private SolidColorBrush _processingBrush;
        private SolidColorBrush _successBrush;
        private SolidColorBrush _failureBrush;

        /// <summary>
        /// Solid color brush to use when the appstate value is "Processing"
        /// </summary>
        public SolidColorBrush ItsProcessingBrush { get => _processingBrush; set => _processingBrush = value; }

        /// <summary>
        /// Solid color brush to use when the appstate value is "Successful"
        /// </summary>
        public SolidColorBrush ItsSuccessBrush { get => _successBrush; set => _successBrush = value; }

        /// <summary>
        /// Solid color brush to use when the appstate value is "Failure"
        /// </summary>
        public SolidColorBrush ItsFailureBrush { get => _failureBrush; set => _failureBrush = value; }
    }
}
