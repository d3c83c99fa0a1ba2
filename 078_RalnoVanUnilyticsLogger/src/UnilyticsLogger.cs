using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.UnilyticsLogger.Enumerations;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.UnilyticsLogger
{
    /// <summary>
    /// The usage events a program logs without being handed a logger: each goes to the analytics logger
    /// the program's kernel holds (which sends only once the program has given it a client); while the
    /// kernel holds none, nothing is logged.
    /// </summary>
    public static class UnilyticsLogger
    {
        /// <summary>The key the product's name is logged under.</summary>
        public const string ProductKey = "product";

        /// <summary>The name of the running program (its entry assembly; this library's name when there is none).</summary>
        public static string GetAssemblyName()
        {
            Assembly assembly = Assembly.GetEntryAssembly() ?? typeof(UnilyticsLogger).Assembly;
            return assembly.GetName().Name;
        }

        /// <summary>Logs that the product named <paramref name="assemblyName"/> started.</summary>
        public static void RegisterProductStartedEvent(string assemblyName)
        {
            IUnilyticsLogger logger = DependencyInjection.Instance.ItsKernel.GetAll<IUnilyticsLogger>().FirstOrDefault();
            logger?.LogEvent(UnilyticsEvent.PRODUCT_STARTED.ToString(),
                             new Dictionary<string, string> { { ProductKey, assemblyName } });
        }
    }
}
