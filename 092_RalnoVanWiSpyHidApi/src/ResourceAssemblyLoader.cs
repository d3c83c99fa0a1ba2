/*
 * Answers the AppDomain ResourceResolve event with an assembly loaded from an embedded resource.
 * RegisterResolver subscribes the handler once. On a resolve request, FindAssembly lazily opens
 * the resource named by DecodeString with key 94 and reads its name table and assembly bytes. It
 * then returns that single assembly for any requested name found in the table, ignoring case. Both
 * the subscription and the first load are guarded by syncRoot.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
namespace RalnoVan.WiSpy.HidApi
{
    internal sealed class ResourceAssemblyLoader
    {
        private static Assembly loadedAssembly;
        private static object syncRoot;
        private static int registered;
        private static string[] assemblyNames;
        private static KeyedDecoder resourceName;
        static ResourceAssemblyLoader()
        {
            syncRoot = new object();
            resourceName = new KeyedDecoder(DecodeString);
        }
        public static void RegisterResolver()
        {
            // The outer check skips the lock once the handler is registered, and the inner check
            // stops two racing threads from both adding the handler.
            if (registered == 0)
            {
                try
                {
                    Monitor.Enter(syncRoot);
                    if (registered == 0)
                    {
                        AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
                        registered = 1;
                    }
                }
                finally
                {
                    Monitor.Exit(syncRoot);
                }
            }
        }
        public static string DecodeString(int key)
        {
            char[] chars = "".ToCharArray();
            int index = chars.Length;
            while ((index = (index - 1)) >= 0)
            {
                // Each character is XORed with both 137 and the caller's key, walking from the
                // last index to the first.
                chars[index] = (char)((chars[index] ^ 137 ^ key));
            }
            return new string(chars);
        }
        public static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            return FindAssembly(args.Name);
        }
        private delegate string KeyedDecoder(int key);
        private static Assembly FindAssembly(string name)
        {
            if (assemblyNames == null)
            {
                Monitor.Enter(syncRoot);
                try
                {
                    if (assemblyNames == null)
                    {
                        Stream stream = typeof(ResourceAssemblyLoader).Assembly.GetManifestResourceStream(resourceName.Invoke(94));
                        // When the resource is missing, assemblyNames stays null, so every later
                        // call takes the lock again, retries the lookup and returns null.
                        if (stream != null)
                        {
                            loadedAssembly = LoadEmbeddedAssembly(stream);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(syncRoot);
                }
            }
            if (assemblyNames != null)
            {
                string[] names = assemblyNames;
                for (int i = 0; i < names.Length; i++)
                {
                    // Every name in the table maps to the same loadedAssembly.
                    if (string.Equals(name, names[i], StringComparison.OrdinalIgnoreCase))
                    {
                        return loadedAssembly;
                    }
                }
            }
            return null;
        }
        private static Assembly LoadEmbeddedAssembly(Stream stream)
        {
            BinaryReader reader = new BinaryReader(StreamUnwrapper.kj(stream));
            // The stream holds an Int32 count XORed with a constant, then that many
            // length-prefixed strings whose characters are each XORed with 4027. After them come
            // an Int32 byte length XORed with another constant and the raw assembly bytes.
            int count = reader.ReadInt32() ^ 108084689;
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                string encoded = reader.ReadString();
                char[] chars = new char[encoded.Length];
                for (int j = 0; j < chars.Length; j++)
                {
                    chars[j] = (char)(encoded[j] ^ 4027);
                }
                names[i] = new string(chars);
            }
            assemblyNames = names;
            int length = reader.ReadInt32() ^ 492565104;
            byte[] data = new byte[length];
            reader.Read(data, 0, length);
            return Assembly.Load(data);
        }
    }
}
