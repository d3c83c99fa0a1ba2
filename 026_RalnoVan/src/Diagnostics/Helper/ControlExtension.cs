using System.ComponentModel;
using System.Windows.Forms;

namespace RalnoVan.Diagnostics.Helper
{
    public static class ControlExtension
    {
        /// <summary>
        /// True when the control, or any control it sits in, is hosted by a forms designer.
        /// </summary>
        public static bool IsDesignerHosted(Control control)
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return true;
            }
            for (Control current = control; current != null; current = current.Parent)
            {
                if (current.Site != null && current.Site.DesignMode)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
