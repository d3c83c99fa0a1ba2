using System;
using System.Reflection;
using Microsoft.Win32;

namespace RalnoVan.Inssider.Windows.Helpers
{
    /// <summary>
    /// Makes the capture files (.tonic, .wsx) open in this program for the current user.
    /// </summary>
    public static class FileAssociationsHelper
    {
        internal static readonly string[] Extensions = { ".tonic", ".wsx" };
        internal const string ProgId = "RalnoVan.Inssider.Capture";

        public static void EnsureAssociationsSet()
        {
            var entry = Assembly.GetEntryAssembly();
            if (entry == null)
            {
                return;
            }

            try
            {
                using (var command = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ProgId + @"\shell\open\command"))
                {
                    command.SetValue(string.Empty, "\"" + entry.Location + "\" \"%1\"");
                }

                foreach (var extension in Extensions)
                {
                    using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + extension))
                    {
                        if (!ProgId.Equals(key.GetValue(string.Empty) as string))
                        {
                            key.SetValue(string.Empty, ProgId);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.TraceError("File associations not set: {0}", exception.Message);
            }
        }
    }
}
