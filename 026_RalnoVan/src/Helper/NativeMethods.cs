/*
 * Declares user32 calls that send WM_COPYDATA messages, bring a window to the foreground and
 * change how it is shown, plus the structs those messages marshal.
 */
using System;
using System.Runtime.InteropServices;

namespace RalnoVan.Helper
{
  public static partial class NativeMethods
  {
    // Found at http://www.codeproject.com/Articles/20309/Simple-WM-COPYDATA-Interprocess-Communication
    [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);

    public const int WM_COPYDATA = 0x4A;

    [DllImport("user32.dll")]
    public static extern int SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// swCommand takes a NativeShowWindowConstants value cast to int.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int ShowWindowAsync(IntPtr hWnd, int swCommand); 

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct StringMarshalStruct
    {
      /// <summary>
      /// ByValTStr with SizeConst 256 embeds a fixed buffer of 256 Unicode characters, so longer
      /// text is cut to fit.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string Message;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CopyDataStruct
    {
      public IntPtr dwData;
      public int cbData;
      public IntPtr lpData;
    }
  }
}
