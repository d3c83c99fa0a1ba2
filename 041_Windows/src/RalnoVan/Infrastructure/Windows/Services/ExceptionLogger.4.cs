/*
 * Exports ExceptionLogger through MEF as a DebugLoggerHandler and gives it a static lookup that
 * maps seven listed codes to negative numbers.
 */
using RalnoVan.Infrastructure.Services;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.Infrastructure.Windows.Services
{
  [Export(typeof (DebugLoggerHandler))]
  public class ExceptionLogger : DebugLoggerHandler
  {
    internal static int MapExceptionCode(int e)
    {
      switch (e)
      {
        case 107:
          return -58;
        case 95:
          return -9;
        case 94:
          return -55;
        case 93:
          return -60;
        case 90:
          return -64;
        case 89:
          return -63;
        case 86:
          return -56;
        // Any other code, 96 for instance, yields -1.
        default:
          return -1;
      }
    }
  }
}
