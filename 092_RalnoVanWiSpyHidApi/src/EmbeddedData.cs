/*
 * Serves numeric constants and deserialized arrays from an embedded manifest resource. The public
 * getters index into the arrays of one shared ResourceArrays instance. That instance resolves the
 * resource name through DecodeName, passes the resource stream through StreamUnwrapper.kj and
 * reads four counted sections in a fixed order. The resource is read once, on the first call that
 * touches ResourceArrays, and every later call reuses the same arrays.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
namespace RalnoVan.WiSpy.HidApi
{
    internal sealed class EmbeddedData
    {
        /// <summary>
        /// An index outside the loaded array throws IndexOutOfRangeException. If the section's
        /// count was zero or negative, the array stays null and this throws NullReferenceException
        /// instead.
        /// </summary>
        public static int GetInt(int index)
        {
            return ResourceArrays.Instance.IntValues[index];
        }
        public static long GetLong(int index)
        {
            return ResourceArrays.Instance.LongValues[index];
        }
        public static float GetFloat(int index)
        {
            return ResourceArrays.Instance.FloatValues[index];
        }
        public static double GetDouble(int index)
        {
            return ResourceArrays.Instance.DoubleValues[index];
        }
        public static Array DeserializeArray(byte[] data)
        {
            return ResourceArrays.Deserialize(data);
        }
        public static string DecodeName()
        {
            // Each character is XORed with 139, walking from the last index to the first. XOR is
            // its own inverse, so the same loop both encodes and decodes.
            char[] chars = "ìýÏÅ".ToCharArray();
            int index = chars.Length;
            while ((index = (index - 1)) >= 0)
            {
                chars[index] = (char)((chars[index] ^ 139));
            }
            return new string(chars);
        }
        private delegate string TextDecoder();
        private class ResourceArrays
        {
            private static readonly TextDecoder ResourceName;
            internal static readonly ResourceArrays Instance;
            internal int[] IntValues;
            internal long[] LongValues;
            internal float[] FloatValues;
            internal double[] DoubleValues;
            static ResourceArrays()
            {
                // ResourceName must be assigned before Instance because the instance constructor
                // invokes it; in the other order the delegate would still be null.
                ResourceName = new TextDecoder(DecodeName);
                Instance = new ResourceArrays();
            }
            private ResourceArrays()
            {
                Stream stream = StreamUnwrapper.kj(Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceName.Invoke()));
                Load(stream);
            }
            private void Load(Stream stream)
            {
                BinaryReader binaryReader = new BinaryReader(stream);
                // Each section starts with an Int32 count XORed with its own constant, followed by
                // that many elements. A count of zero or below skips the section and leaves its
                // array null. With a count of 3, the first element read lands in index 2 and the
                // last in index 0.
                int count = binaryReader.ReadInt32() ^ 1377623187;
                if (count > 0)
                {
                    IntValues = new int[count];
                    while ((count = (count - 1)) >= 0)
                    {
                        IntValues[count] = binaryReader.ReadInt32() ^ 847157789;
                    }
                }
                count = binaryReader.ReadInt32() ^ 111097828;
                if (count > 0)
                {
                    LongValues = new long[count];
                    while ((count = (count - 1)) >= 0)
                    {
                        // Int and long elements are XORed with a constant after reading, while the
                        // floats and doubles below are stored as read.
                        LongValues[count] = binaryReader.ReadInt64() ^ 876813449L;
                    }
                }
                count = binaryReader.ReadInt32() ^ 893528968;
                if (count > 0)
                {
                    FloatValues = new float[count];
                    while ((count = (count - 1)) >= 0)
                    {
                        FloatValues[count] = binaryReader.ReadSingle();
                    }
                }
                count = binaryReader.ReadInt32() ^ 457009617;
                if (count > 0)
                {
                    DoubleValues = new double[count];
                    while ((count = (count - 1)) >= 0)
                    {
                        DoubleValues[count] = binaryReader.ReadDouble();
                    }
                }
            }
            internal static Array Deserialize(byte[] data)
            {
                MemoryStream memoryStream = new MemoryStream(data);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // The byte array goes through the same StreamUnwrapper.kj step as the resource
                // before BinaryFormatter reads it. The result is cast to Array, so a payload of
                // any other type throws InvalidCastException.
                Stream stream = StreamUnwrapper.kj(memoryStream);
                try
                {
                    return (Array)binaryFormatter.Deserialize(stream);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
        }
    }
}
