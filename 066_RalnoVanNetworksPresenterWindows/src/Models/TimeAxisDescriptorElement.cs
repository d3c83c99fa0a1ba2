/*
 * Mutable values describing one time-axis label: a center value, label text, the step between
 * labels and the selected time span. It only stores them.
 */
namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Class for holding time axis descriptor element for chart  
    /// </summary>
    public class TimeAxisDescriptorElement
    {
        #region Public Properties

        public float ItsCenterValue
        {
            get; 
            set;
        }

        public string ItsLabelString
        {
            get; 
            set;
        }
        public float ItsValueStepBetweenLabels
        {
            get; 
            set;
        }

        public float ItsSelectedTimeSpan
        {
            get;
            set;
        }

        #endregion
    }
}
