using Microsoft.Win32.SafeHandles;

namespace RalnoVan.WiSpy.Windows
{
    /// <summary>
    /// The typed flags the older 026 USB device (RalnoVan.Model.Devices.UsbDevice) opens its HID path with: the same
    /// Win32 values as the constants above, handed to the one CreateFile declaration.
    /// </summary>
    internal sealed partial class FileIO
    {
        [System.Flags]
        internal enum EFileAccess : uint
        {
            GenericRead = GENERIC_READ,
            GenericWrite = GENERIC_WRITE
        }

        [System.Flags]
        internal enum EFileShare : uint
        {
            Read = FILE_SHARE_READ,
            Write = FILE_SHARE_WRITE
        }

        internal enum ECreationDisposition : uint
        {
            OpenExisting = OPEN_EXISTING
        }

        [System.Flags]
        internal enum EFileAttributes : uint
        {
            Overlapped = FILE_FLAG_OVERLAPPED
        }

        internal static SafeFileHandle CreateFile(string lpFileName, EFileAccess dwDesiredAccess, EFileShare dwShareMode,
            ref SECURITY_ATTRIBUTES lpSecurityAttributes, ECreationDisposition dwCreationDisposition,
            EFileAttributes dwFlagsAndAttributes, int hTemplateFile)
        {
            return CreateFile(lpFileName, (uint)dwDesiredAccess, (uint)dwShareMode, ref lpSecurityAttributes,
                (uint)dwCreationDisposition, (uint)dwFlagsAndAttributes, hTemplateFile);
        }
    }
}
