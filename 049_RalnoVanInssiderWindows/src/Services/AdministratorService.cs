/*
 * Checks whether the process holds the Windows Administrator role, and relaunches the application
 * elevated. The role answer is cached in a nullable field, so the check runs once per instance.
 * RestartAsAdmin starts a new copy of the executing assembly with the elevation verb. It shuts the
 * current application down only after that start succeeds.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Windows;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.RaygunLogging;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(IAdministratorService))]
    public class AdministratorService : IAdministratorService
    {
        /// <summary>
        /// Null until a check completes; afterwards it holds the cached role result.
        /// </summary>
        private bool? isAdmin;

        [ImportingConstructor]
        public AdministratorService()
        {
        }

        public bool IsRunningAsAdministrator()
        {
            if (!isAdmin.HasValue)
            {
                try
                {
                    var identity = WindowsIdentity.GetCurrent();
                    if (identity == null)
                    {
                        // This return stores nothing, so a later call repeats the check.
                        return false;
                    }

                    var parentPrincipal = new WindowsPrincipal(identity);
                    isAdmin = parentPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch (SecurityException)
                {
                    // A security or argument failure is cached as not elevated and is not retried.
                    isAdmin = false;
                }
                catch (ArgumentException)
                {
                    isAdmin = false;
                }
            }

            return isAdmin.Value;
        }

        public void RestartAsAdmin()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Assembly.GetExecutingAssembly().Location);
            // The "runas" verb asks the shell to start the process elevated.
            startInfo.Verb = "runas";

            try
            {
                var processToStart = new Process();
                processToStart.StartInfo = startInfo;
                processToStart.Start();
                // Reached only if Start did not throw; a refused elevation leaves this instance
                // running and shows the message instead.
                Application.Current.Shutdown();
            }
            catch (System.ComponentModel.Win32Exception winException)
            {
                MessageBox.Show("RalnoVan App wasn’t able to start with elevated permissions. Try starting RalnoVan App again, but make sure to run it as an administrator (which is required for packet capture).", "Couldn’t Start RalnoVan App", MessageBoxButton.OK);
                TiltLog.Warning("Exception while trying to restart as admin: {0}", winException.Message);
            }
        }
    }
}
