/*
 * When the type is first used, fills the static ResourceBytes array from a manifest resource of
 * the running assembly, passing its stream through StreamDecoder.Decode.
 */
namespace App.Wifi
{
    using System.IO;
    using System.Reflection;

    internal sealed partial class EmbeddedResources
    {
        internal static readonly byte[] ResourceBytes;

        static EmbeddedResources()
        {
            if (ResourceBytes == null)
            {              
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                // The resource name is the simple name written twice, so an assembly named "App"
                // reads the resource "AppApp".
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + executingAssembly.GetName().Name);
                ResourceBytes = StreamDecoder.Decode(manifestResourceStream);
            }            
        }
    }
}
