using RalnoVan.WiFi.Exceptions;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Office.Windows.Helpers
{
    public partial class SignalStrengthToColorConverter : IMultiValueConverter
    {
        #region Fields
        /// <summary>
        /// Holds a green color for the converter; only this declaration is shown, so its use rests
        /// on the converter's other part.
        /// </summary>
        private Color m_ItsGreen;
        /// <summary>
        /// Holds a red color, the counterpart of the green field above.
        /// </summary>
        private Color m_ItsRed;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the color that represenents a good signal connection.
        /// </summary>
        public Color ItsGoodColor { get; set; }
        /// <summary>
        /// Gets or sets the color that represenents a bad signal connection.
        /// </summary>
        public Color ItsBadColor { get; set; }
        #endregion
    }
}
