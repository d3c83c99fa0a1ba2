/*
 * Maps the libusb result codes onto named values: zero is success and failures are negative.
 */
using System;

namespace RalnoVan.WiPry.LibUsb
{
    [Flags]
    public enum Error
    {
      Success       =  0,
      Io            = -1,
      InvalidParam  = -2,
      Access        = -3,
      NoDevice      = -4,
      NotFound      = -5,
      Busy          = -6,
      Timeout       = -7,
      Overflow      = -8,
      Pipe          = -9,
      Interrupted   = -10,
      NoMem         = -11,
      NotSupported  = -12,
      /// <summary>
      /// Other sits apart from the unbroken run from -1 to -12.
      /// </summary>
      Other         = -99
    }
}
