// Stand-in for Prism 4 (not served by any registry here): the module catalog, also loaded from XAML.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;
using System.Xaml;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        void AddModule(ModuleInfo moduleInfo);
    }

    /// <summary>
    /// The modules of the program. In XAML it is the root element, its <see cref="ModuleInfo"/> elements the
    /// content (xmlns http://www.codeplex.com/prism).
    /// </summary>
    [ContentProperty("Items")]
    public class ModuleCatalog : IModuleCatalog
    {
        public ModuleCatalog()
        {
            Items = new Collection<ModuleInfo>();
        }

        public Collection<ModuleInfo> Items { get; private set; }

        public IEnumerable<ModuleInfo> Modules
        {
            get { return Items; }
        }

        public void AddModule(ModuleInfo moduleInfo)
        {
            if (moduleInfo == null)
                throw new ArgumentNullException("moduleInfo");
            Items.Add(moduleInfo);
        }

        /// <summary>
        /// Loads the catalog from a XAML file built into an assembly, named by a pack path of the form
        /// <c>/AssemblyName;component/Folder/File.xaml</c> (the file built as a WPF Resource).
        /// </summary>
        public static ModuleCatalog CreateFromXaml(Uri builderResourceUri)
        {
            if (builderResourceUri == null)
                throw new ArgumentNullException("builderResourceUri");
            using (Stream stream = OpenComponentResource(builderResourceUri.OriginalString))
            {
                // The schema knows only this assembly's types: Mono's default context scans every loaded assembly's
                // xmlns definitions and stops on a clr-namespace that one assembly maps twice.
                var context = new XamlSchemaContext(new[] { typeof(ModuleCatalog).Assembly });
                var catalog = XamlServices.Load(new XamlXmlReader(stream, context)) as ModuleCatalog;
                if (catalog == null)
                    throw new InvalidOperationException("The XAML at " + builderResourceUri + " is not a ModuleCatalog.");
                return catalog;
            }
        }

        private static Stream OpenComponentResource(string path)
        {
            const string Component = ";component/";
            int split = path.IndexOf(Component, StringComparison.OrdinalIgnoreCase);
            if (split < 0)
                throw new ArgumentException("Expected /AssemblyName;component/path, not " + path, "builderResourceUri");
            string assemblyName = path.Substring(0, split).TrimStart('/');
            string resourceKey = path.Substring(split + Component.Length).ToLowerInvariant();

            Assembly assembly = Assembly.Load(assemblyName);
            Stream resources = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources");
            if (resources != null)
            {
                using (var reader = new ResourceReader(resources))
                {
                    foreach (System.Collections.DictionaryEntry entry in reader)
                    {
                        if ((string)entry.Key != resourceKey)
                            continue;
                        var copy = new MemoryStream();
                        ((Stream)entry.Value).CopyTo(copy);
                        copy.Position = 0;
                        return copy;
                    }
                }
            }
            throw new IOException("Cannot find resource '" + resourceKey + "' in assembly " + assemblyName + ".");
        }
    }
}
