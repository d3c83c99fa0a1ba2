using System;
using System.Reflection;

namespace RalnoVan.LicenseModule.Helpers
{
    public static class AssemblyNameExtensions
    {
        /// <summary>
        /// The build date an automatic version number carries: the build part counts days from
        /// 2000-01-01 and the revision part counts two-second steps from midnight. A version
        /// without a build part carries no date: it gives DateTime.MaxValue, so no date check passes.
        /// </summary>
        public static DateTime GetCompiledDate(this AssemblyName name)
        {
            var version = name.Version;
            if (version == null || version.Build <= 0)
            {
                return DateTime.MaxValue;
            }
            return new DateTime(2000, 1, 1).AddDays(version.Build).AddSeconds(Math.Max(version.Revision, 0) * 2);
        }
    }
}
