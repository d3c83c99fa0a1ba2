using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace RalnoVan.WiSpy.Windows
{
    /// <summary>
    /// Win32 file calls used to open a HID device by its path and read or write its reports.
    /// </summary>
    internal sealed partial class FileIO
    {
        internal const uint GENERIC_READ = 0x80000000;
        internal const uint GENERIC_WRITE = 0x40000000;
        internal const uint FILE_SHARE_READ = 0x00000001;
        internal const uint FILE_SHARE_WRITE = 0x00000002;
        internal const uint OPEN_EXISTING = 3;
        internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        internal const int ERROR_IO_PENDING = 997;

        [StructLayout(LayoutKind.Sequential)]
        internal struct SECURITY_ATTRIBUTES
        {
            public int nLength;
            public IntPtr lpSecurityDescriptor;
            public bool bInheritHandle;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode,
            ref SECURITY_ATTRIBUTES lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool ReadFile(SafeFileHandle hFile, IntPtr lpBuffer, int nNumberOfBytesToRead,
            ref int lpNumberOfBytesRead, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool WriteFile(SafeFileHandle hFile, byte[] lpBuffer, int nNumberOfBytesToWrite,
            ref int lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GetOverlappedResult(SafeFileHandle hFile, IntPtr lpOverlapped,
            ref int lpNumberOfBytesTransferred, bool bWait);

        /// <summary>
        /// ReadFile on a handle opened with FILE_FLAG_OVERLAPPED: the read gets its own OVERLAPPED and is waited
        /// for, and the byte count is the one its result gives.
        /// </summary>
        internal static bool ReadFileOverlapped(SafeFileHandle hFile, IntPtr lpBuffer, int nNumberOfBytesToRead,
            ref int lpNumberOfBytesRead)
        {
            using (ManualResetEvent readDone = new ManualResetEvent(false))
            {
                NativeOverlapped overlapped = new NativeOverlapped();
                overlapped.EventHandle = readDone.SafeWaitHandle.DangerousGetHandle();
                IntPtr overlappedPtr = Marshal.AllocHGlobal(Marshal.SizeOf(overlapped));
                Marshal.StructureToPtr(overlapped, overlappedPtr, false);
                bool started = ReadFile(hFile, lpBuffer, nNumberOfBytesToRead, ref lpNumberOfBytesRead, overlappedPtr)
                    || Marshal.GetLastWin32Error() == ERROR_IO_PENDING;
                bool read = started && GetOverlappedResult(hFile, overlappedPtr, ref lpNumberOfBytesRead, true);
                Marshal.FreeHGlobal(overlappedPtr);
                return read;
            }
        }
    }
}
