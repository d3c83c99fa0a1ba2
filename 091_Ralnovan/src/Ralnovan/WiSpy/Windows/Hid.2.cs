using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Windows
{
    /// <summary>
    /// P/Invoke declarations for the Windows HID library, used to query the device and exchange
    /// reports with it.
    /// </summary>
    internal sealed partial class Hid
    {
        // API declarations relating to hid.dll.

        // Constant declarations.

        // Report types for HidP_GetCaps
        internal const Int16 HidP_Input = 0;
        /// <summary>
        /// Report type values passed as ReportType to HidP_GetValueCaps.
        /// </summary>
        internal const Int16 HidP_Output = 1;
        internal const Int16 HidP_Feature = 2;

        /// <summary>
        /// Size must be set to the struct's marshalled size before HidD_GetAttributes is called.
        /// </summary>
        internal struct HIDD_ATTRIBUTES
        {
            internal Int32 Size;
            internal UInt16 VendorID;
            internal UInt16 ProductID;
            internal UInt16 VersionNumber;
        }

        /// <summary>
        /// Field order and widths must match the native HIDP_CAPS layout; the 17-element Reserved
        /// array keeps the later counts at their native offsets.
        /// </summary>
        internal struct HIDP_CAPS
        {
            internal Int16 Usage;
            internal Int16 UsagePage;
            internal Int16 InputReportByteLength;
            internal Int16 OutputReportByteLength;
            internal Int16 FeatureReportByteLength;
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 17)]
            internal Int16[] Reserved;
            internal Int16 NumberLinkCollectionNodes;
            internal Int16 NumberInputButtonCaps;
            internal Int16 NumberInputValueCaps;
            internal Int16 NumberInputDataIndices;
            internal Int16 NumberOutputButtonCaps;
            internal Int16 NumberOutputValueCaps;
            internal Int16 NumberOutputDataIndices;
            internal Int16 NumberFeatureButtonCaps;
            internal Int16 NumberFeatureValueCaps;
            internal Int16 NumberFeatureDataIndices;
        }

        /// <summary>
        /// Sequential layout mirroring the native value-caps record; changing any field type or
        /// order shifts every later field.
        /// </summary>
        internal struct HidP_Value_Caps
        {
            internal Int16 UsagePage;
            internal Byte ReportID;
            internal Byte IsAlias;
            internal Int16 BitField;
            internal Int16 LinkCollection;
            internal Int16 LinkUsage;
            internal Int16 LinkUsagePage;
            internal Byte IsRange;
            internal Byte IsStringRange;
            internal Byte IsDesignatorRange;
            internal Byte IsAbsolute;
            internal Byte HasNull;
            internal Byte Reserved;
            internal Int16 BitSize;
            internal Int16 ReportCount;
            internal Int16 Reserved2;
            internal Int16 Reserved3;
            internal Int16 Reserved4;
            internal Int16 Reserved5;
            internal Int16 Reserved6;
            internal Int32 UnitsExp;
            internal Int32 Units;
            internal Int32 LogicalMin;
            internal Int32 LogicalMax;
            internal Int32 PhysicalMin;
            internal Int32 PhysicalMax;
            internal Int16 UsageMin;
            internal Int16 UsageMax;
            internal Int16 StringMin;
            internal Int16 StringMax;
            internal Int16 DesignatorMin;
            internal Int16 DesignatorMax;
            internal Int16 DataIndexMin;
            internal Int16 DataIndexMax;
        }
        // API functions.
        // For more information, see the MSDN document for the function
        // in the WinCE Library Hid section located at 
        // msdn.microsoft.com/library/default.asp?url=/library/en-us/wcehid5/html/Hclrfopenmsgmethods.asp

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_FlushQueue(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject);

        /// <summary>
        /// Every pointer from HidD_GetPreparsedData must be given back here once the caps have been
        /// read.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_FreePreparsedData(IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_GetAttributes(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);

        /// <summary>
        /// The buffer is filled with a wide-character string; the length is in bytes, not
        /// characters.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern Boolean HidD_GetSerialNumberString(
            Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, 
            IntPtr lpReportBuffer, 
            int ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_GetFeature(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, IntPtr lpReportBuffer, Int32 ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_GetInputReport(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, IntPtr lpReportBuffer, int ReportBufferLength);

        /// <summary>
        /// Gives the interface class GUID used to enumerate HID devices.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        internal static extern void HidD_GetHidGuid(ref Guid HidGuid);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_GetNumInputBuffers(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, ref Int32 NumberBuffers);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_GetPreparsedData(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, ref IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_SetFeature(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, Byte[] lpReportBuffer, Int32 ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_SetNumInputBuffers(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, Int32 NumberBuffers);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_SetOutputReport(Microsoft.Win32.SafeHandles.SafeFileHandle HidDeviceObject, Byte[] lpReportBuffer, Int32 ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Int32 HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);

        /// <summary>
        /// ValueCaps is a raw byte buffer; ValueCapsLength is the entry count in, and the count
        /// filled in on return.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Int32 HidP_GetValueCaps(Int32 ReportType, Byte[] ValueCaps, ref Int32 ValueCapsLength, IntPtr PreparsedData);
    }
}
