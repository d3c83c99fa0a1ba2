using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace RalnoVan.inSSIDer.Common.Extensions
{
    /// <summary>
    /// Composes the program's parts from one assembly's catalog. The container is shared, so the
    /// static Satisfy and Compose reach the parts of the last manager made.
    /// </summary>
    public class ExtensionManager : IDisposable
    {
        private static CompositionContainer _container;

        public ExtensionManager(Assembly assembly)
        {
            _container = new CompositionContainer(new AssemblyCatalog(assembly));
        }

        /// <summary>
        /// Fills the imports of a part that is not itself offered to others.
        /// </summary>
        public static void Satisfy(object part)
        {
            _container.SatisfyImportsOnce(part);
        }

        /// <summary>
        /// Fills the imports of a part and offers its exports to the other parts.
        /// </summary>
        public static void Compose(object part)
        {
            _container.ComposeParts(part);
        }

        public void Dispose()
        {
            _container.Dispose();
        }

        public IEnumerable<Lazy<IExtension, IInssiderExtensionMetadata>> GetAllExtensions()
        {
            return _container.GetExports<IExtension, IInssiderExtensionMetadata>();
        }

        /// <summary>
        /// The extensions built for the given major.minor version of the extension contract.
        /// </summary>
        public List<Lazy<IExtension, IInssiderExtensionMetadata>> GetCompatibleExtensions(Version version)
        {
            return GetAllExtensions().Where(e => IsCompatible(e.Metadata, version)).ToList();
        }

        public IEnumerable<Lazy<INetworkDataConsumerExtension, IInssiderExtensionMetadata>> GetCompatibleNetworkFilters(Version version)
        {
            return _container.GetExports<INetworkDataConsumerExtension, IInssiderExtensionMetadata>()
                .Where(e => IsCompatible(e.Metadata, version)).ToList();
        }

        /// <summary>
        /// True when the metadata names a version with the same major and minor number; a missing
        /// or unreadable version is not compatible.
        /// </summary>
        public static bool IsCompatible(IInssiderExtensionMetadata metadata, Version version)
        {
            Version built;
            if (metadata == null || !Version.TryParse(metadata.Version ?? string.Empty, out built))
                return false;

            return built.Major == version.Major && built.Minor == version.Minor;
        }
    }
}
