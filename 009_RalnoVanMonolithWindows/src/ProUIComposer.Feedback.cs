using System.ComponentModel.Composition;
using RalnoVan.UnilyticsLogger.NPS.Windows;

namespace RalnoVan.Monolith.Windows
{
    public partial class ProUIComposer
    {
        /// <summary>
        /// The survey's menu (079): imported so that the Help menu holds Send Feedback, as every Winssider composer has it
        /// (049 UIComposer).
        /// </summary>
        [Import]
        private NetPromoterScoreMenu _npsMenu;
    }
}
