/*
 * An empty form with only a parameterless constructor and no controls.
 */
using System.Windows.Forms;

namespace RalnoVan.View.Gps
{
    public class GpsSettingsForm:Form
    {
        public GpsSettingsForm()
        {

        }
    }
}
