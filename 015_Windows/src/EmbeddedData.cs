/*
 * Loads four arrays of numbers (ints, longs, floats, doubles) from a manifest resource on first
 * use and serves them by index; it also turns byte arrays into arrays through BinaryFormatter. The
 * nested store's static constructor gets the resource name from DecodeString through a delegate,
 * then builds the single instance. That instance opens the resource, passes the stream through
 * h.bu and reads it with Load. The stream holds, in order, a masked count and masked values for
 * ints, then longs, then floats, then doubles.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

internal sealed class EmbeddedData
{
  private class DataStore
  {
    private static readonly EmbeddedData.StringProvider resourceName;

    internal static readonly EmbeddedData.DataStore Instance;

    internal int[] Ints;

    internal long[] Longs;

    internal float[] Floats;

    internal double[] Doubles;

    static DataStore()
    {
      EmbeddedData.DataStore.resourceName = new EmbeddedData.StringProvider(EmbeddedData.DecodeString);
      EmbeddedData.DataStore.Instance = new EmbeddedData.DataStore();
    }

    private DataStore()
    {
      Stream s = null;
      Assembly executingAssembly = Assembly.GetExecutingAssembly();
      s = h.bu(executingAssembly.GetManifestResourceStream(EmbeddedData.DataStore.resourceName.Invoke()));
      Load(s);
    }

    private void Load(Stream s)
    {
      BinaryReader binaryReader = new BinaryReader(s);
      // Each count is XOR-ed with its own constant. A result of zero or below skips the section
      // and leaves its array null, so the matching getter then throws.
      int num = binaryReader.ReadInt32() ^ 1866658698;
      if (num > 0)
      {
        this.Ints = new int[num];
        // Filling runs from the last index down, so the first value in the stream ends up at the
        // highest index.
        while (--num >= 0)
        {
          this.Ints[num] = binaryReader.ReadInt32() ^ 1048002995;
        }
      }
      num = binaryReader.ReadInt32() ^ -1409993740;
      if (num > 0)
      {
        this.Longs = new long[num];
        while (--num >= 0)
        {
          this.Longs[num] = binaryReader.ReadInt64() ^ 483810117;
        }
      }
      num = binaryReader.ReadInt32() ^ 108136979;
      if (num > 0)
      {
        this.Floats = new float[num];
        while (--num >= 0)
        {
          byte[] array = binaryReader.ReadBytes(4);
          // Only the first of the four bytes is unmasked. BitConverter reads the bytes in the
          // machine's byte order.
          array[0] = (byte)(array[0] ^ 252);
          this.Floats[num] = BitConverter.ToSingle(array, 0);
        }
      }
      num = binaryReader.ReadInt32() ^ 1529838061;
      if (num > 0)
      {
        this.Doubles = new double[num];
        while (--num >= 0)
        {
          byte[] a = binaryReader.ReadBytes(8);
          // Only the third of the eight bytes is unmasked.
          a[2] = (byte)(a[2] ^ 156);
          this.Doubles[num] = BitConverter.ToDouble(a, 0);
        }
      }
    }

    internal static Array DeserializeBytes(byte[] a)
    {
      MemoryStream serializationStream = new MemoryStream(a);
      BinaryFormatter binaryFormatter = new BinaryFormatter();
      // The stream from h.bu, not the raw one, is what gets deserialized and then disposed.
      MemoryStream memoryStream = h.bu(serializationStream);
      try
      {
        return (Array)binaryFormatter.Deserialize(memoryStream);
      }
      finally
      {
        if (memoryStream != null)
        {
          ((IDisposable)memoryStream).Dispose();
        }
      }
    }
  }

  /// <summary>
  /// The first call to any getter loads the whole resource.
  /// </summary>
  public static int GetInt(int index)
  {
    return EmbeddedData.DataStore.Instance.Ints[index];
  }

  public static long GetLong(int index)
  {
    return EmbeddedData.DataStore.Instance.Longs[index];
  }

  public static float GetFloat(int index)
  {
    return EmbeddedData.DataStore.Instance.Floats[index];
  }

  public static double GetDouble(int index)
  {
    return EmbeddedData.DataStore.Instance.Doubles[index];
  }

  public static Array DeserializeArray(byte[] data)
  {
    return EmbeddedData.DataStore.DeserializeBytes(data);
  }

  public static string DecodeString()
  {
    // Each character is XOR-ed with 88 to produce the resource name.
    char[] chars = "6\u0014.\u0014.".ToCharArray();
    for (int by = chars.Length - 1; by >= 0; by--)
    {
      chars[by] = (char)(chars[by] ^ 88);
    }
    return new string(chars);
  }

  private delegate string StringProvider();
}
