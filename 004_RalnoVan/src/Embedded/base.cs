using System.IO;
using System.Reflection;

namespace Embedded
{
    class ResourceStreamHelper
    {
    }
}

namespace Embedded
{
    class EmbeddedData
    {
        internal static readonly byte[] EmbeddedBytes;

        static EmbeddedData()
        {
            if (EmbeddedBytes == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource name is the assembly's simple name written twice, so "App" looks
                // for "AppApp". Renaming either the assembly or the resource breaks this lookup.
                Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + assembly.GetName().Name);
                EmbeddedBytes = ResourceStreamHelper.ReadAllBytes(stream);
            }
        }
    }
}

namespace Embedded
{
    internal class EmbeddedAssemblyLoader
    {
        private static readonly Assembly LoadedAssembly;

        static EmbeddedAssemblyLoader()
        {
            if (LoadedAssembly == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string name = assembly.GetName().Name;
            
                var names = assembly.GetManifestResourceNames();
            
                foreach (string resource in names)
                {
                    // This is an ordinal, case-sensitive match on the simple name. Only the first
                    // match is loaded, and if nothing matches, LoadedAssembly stays null.
                    if (name == resource)
                    {
                        var stream = assembly.GetManifestResourceStream(name);
                        var indata2 = ResourceStreamHelper.ReadAllBytes(stream);
                        LoadedAssembly = Assembly.Load(indata2);
                        break;
                    }
                }
            }
        }
    }
}
