namespace RalnoVan.View
{
    #region

    using RalnoVan.Controller;
    using RalnoVan.Diagnostics;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// An empty view. It adds nothing to ChanalyzerBaseView and keeps the base defaults.
    /// </summary>
    public class DutyCycleView : ChanalyzerBaseView
    {
        /// <summary>Initializes a new instance of the <see cref="DutyCycleView" /> class.</summary>
        public DutyCycleView()
        {
        }
    }
}
