/*
 * WPF value converter that carries three brushes, one each for the processing, success and failure
 * states, which XAML can assign through its public properties when the converter is declared.
 */
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.Monolith.Windows.Enums;
using WPFLocalizeExtension.Engine;

namespace RalnoVan.Monolith.Windows.Converters
{
    public class AppStateToColorBrushConverter : IValueConverter
    {
        private SolidColorBrush _processingBrush;
        private SolidColorBrush _successBrush;
        private SolidColorBrush _failureBrush;

        public SolidColorBrush ItsProcessingBrush { get; set; }

        public SolidColorBrush ItsSuccessBrush { get; set; }

        public SolidColorBrush ItsFailureBrush { get; set; }
    }

}
