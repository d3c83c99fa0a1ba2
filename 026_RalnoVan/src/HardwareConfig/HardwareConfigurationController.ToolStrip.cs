using System.Windows.Forms;

namespace RalnoVan.HardwareConfig
{
    public partial class HardwareConfigurationController
    {
        /// <summary>
        /// The controls the user changes the hardware configuration with (the view); the main form
        /// disables them while a recording plays back. Null until a view is attached.
        /// </summary>
        public Control HardwareToolStrip
        {
            get { return this.ItsView; }
        }
    }
}
