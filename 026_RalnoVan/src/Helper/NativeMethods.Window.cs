using System;
using System.Runtime.InteropServices;

namespace RalnoVan.Helper
{
  public static partial class NativeMethods
  {
    /// <summary>
    /// Sets the window's show state (1 = SW_SHOWNORMAL) and returns once it has changed.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int ShowWindow(IntPtr hWnd, int swCommand);
  }
}
