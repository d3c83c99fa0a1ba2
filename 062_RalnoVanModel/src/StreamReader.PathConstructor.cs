/*
 * Adds a constructor that opens a file by path to the partial StreamReader, and a static,
 * stateless lookup that maps certain integer codes to fixed negative values.
 */
using System.IO;
using Encoding = System.Text.Encoding;
using RalnoVan.Model.Interface;
using System.Text;

namespace RalnoVan.Model
{
  public partial class StreamReader : System.IO.StreamReader, IStreamReader
  {
    /// <summary>
    /// All opening work is left to the base System.IO.StreamReader constructor; this class sets no
    /// state of its own here.
    /// </summary>
    public StreamReader(string path)
      : base(path)
    {
    }

    /// <summary>
    /// Each of the eleven listed codes maps to its own fixed negative value, so any call with the
    /// same code gives the same result.
    /// </summary>
    internal static int TranslateCode(int code)
    {
      switch (code)
      {
        case 95:
        {
          return -6;
        }

        case 97:
        {
          return -14;
        }

        case 102:
        {
          return -9;
        }

        case 105:
        {
          return -53;
        }

        case 106:
        {
          return -55;
        }

        case 108:
        {
          return -56;
        }

        case 111:
        {
          return -49;
        }

        case 115:
        {
          return -28;
        }

        case 118:
        {
          return -24;
        }

        case 119:
        {
          return -26;
        }

        case 121:
        {
          return -23;
        }

        // Any code not listed, including zero and negatives, yields -1, which no listed code
        // returns, so -1 marks an unknown code.
        default:
        {
          return -1;
        }
      }
    }
  }
}
