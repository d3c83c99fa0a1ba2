/*
 * Loads an assembly whose bytes are stored in the running assembly as a manifest resource named
 * exactly like that assembly's simple name. The resource stream is passed to StreamDecoder.Decode,
 * the resulting bytes go to Assembly.Load, and the loaded assembly is kept in a static field.
 */
namespace App.Wifi
{
    using System.IO;
    using System.Reflection;

    internal sealed class EmbeddedAssemblyLoader
    {
        private static readonly Assembly LoadedAssembly;

        static EmbeddedAssemblyLoader()
        {
            if (LoadedAssembly == null)
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                string name = executingAssembly.GetName().Name;
                foreach (string str2 in executingAssembly.GetManifestResourceNames())
                {
                    // The loop returns after the first resource with the exact name. If no
                    // resource matches, LoadedAssembly stays null.
                    if (name == str2)
                    {
                        Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(name);
                        byte[] rawAssembly = StreamDecoder.Decode(manifestResourceStream);
                        LoadedAssembly = Assembly.Load(rawAssembly);
                        return;
                    }
                }
            }                       
        }
    }
}
