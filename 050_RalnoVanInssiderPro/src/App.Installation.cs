using System.Management;

namespace RalnoVan.InssiderPro
{
    public partial class App
    {
        /// <summary>
        /// Identifies this machine to the sign-in server: the hardware UUID Windows reports, or an empty string.
        /// </summary>
        private string GetInstallationId()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
            {
                foreach (ManagementBaseObject product in searcher.Get())
                {
                    return product["UUID"] as string ?? string.Empty;
                }
            }

            return string.Empty;
        }
    }
}
