using System;
using System.Linq;
using System.Reflection;

namespace RalnoVan
{
    /// <summary>
    /// This class provides useful information from the assembly
    /// </summary>
    public static class ApplicationInformation
    {
        /// <summary>
        /// Gets an assembly attribute.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetApplicationAttribute<T>() where T : Attribute
        {
            // Searches attributes including inherited ones and returns the first of type T, or
            // null when the assembly declares none.
            return Assembly.GetExecutingAssembly().GetCustomAttributes(true).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the copyright.
        /// </summary>
        /// <returns></returns>
        public static String GetCopyright()
        {
            return GetApplicationAttribute<AssemblyCopyrightAttribute>().Copyright;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns></returns>
        public static String GetTitle()
        {
            return GetApplicationAttribute<AssemblyTitleAttribute>().Title;
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <returns></returns>
        public static Version GetVersion()
        {
            // Takes the assembly version from the assembly name rather than from any version
            // attribute.
            return Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
