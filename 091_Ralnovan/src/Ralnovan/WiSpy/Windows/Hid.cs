/*
 * Declares P/Invoke entry points into the Windows hid.dll, along with managed copies of the
 * structures and enumeration those functions fill in. Device functions take the HID handle as an
 * int. Report functions take a ref to the first byte of a caller-owned buffer plus its length.
 * Preparsed data from HidD_GetPreparsedData feeds HidP_GetCaps and HidP_GetValueCaps and is
 * released with HidD_FreePreparsedData.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralnovan.WiSpy.Windows
{
    /// <summary>
    /// Provides P/Invoke wrappers to HID functions.
    /// </summary>
    internal sealed class Hid
    {
        [DllImport("hid.dll")]
        public static extern bool HidD_FlushQueue(int HidDeviceObject);
        /// <summary>
        /// Releases the block returned by HidD_GetPreparsedData; each successful get needs one
        /// matching free.
        /// </summary>
        [DllImport("hid.dll")]
        public static extern bool HidD_FreePreparsedData(IntPtr PreparsedData);
        /// <summary>
        /// The caller sets Attributes.Size to the structure size before the call; a nonzero result
        /// means success.
        /// </summary>
        [DllImport("hid.dll")]
        public static extern int HidD_GetAttributes(int HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);
        /// <summary>
        /// Passing ref buffer[0] hands over the whole array. Its first byte carries the report ID,
        /// and ReportBufferLength must cover the full report including that byte.
        /// </summary>
        [DllImport("hid.dll")]
        public static extern bool HidD_GetFeature(int HidDeviceObject, ref byte lpReportBuffer, int ReportBufferLength);
        [DllImport("hid.dll")]
        public static extern bool HidD_GetSerialNumberString(int HidDeviceObject, ref byte lpReportBuffer, int ReportBufferLength);
        [DllImport("hid.dll")]
        public static extern bool HidD_GetInputReport(int HidDeviceObject, ref byte lpReportBuffer, int ReportBufferLength);
        /// <summary>
        /// Fills in the interface class GUID used when enumerating HID devices.
        /// </summary>
        [DllImport("hid.dll")]
        public static extern void HidD_GetHidGuid(ref Guid HidGuid);
        [DllImport("hid.dll")]
        public static extern bool HidD_GetNumInputBuffers(int HidDeviceObject, ref int NumberBuffers);
        [DllImport("hid.dll")]
        public static extern bool HidD_GetPreparsedData(int HidDeviceObject, ref IntPtr PreparsedData);
        [DllImport("hid.dll")]
        public static extern bool HidD_SetFeature(int HidDeviceObject, ref byte lpReportBuffer, int ReportBufferLength);
        [DllImport("hid.dll")]
        public static extern bool HidD_SetNumInputBuffers(int HidDeviceObject, int NumberBuffers);
        [DllImport("hid.dll")]
        public static extern bool HidD_SetOutputReport(int HidDeviceObject, ref byte lpReportBuffer, int ReportBufferLength);
        /// <summary>
        /// Returns an NTSTATUS code, so the result is compared with the HID success status rather
        /// than read as a bool.
        /// </summary>
        [DllImport("hid.dll")]
        public static extern int HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);
        /// <summary>
        /// ValueCaps is the first byte of an array of HIDP_VALUE_CAPS entries. ValueCapsLength goes
        /// in as the number of entries available and comes back as the number filled.
        /// </summary>
        [DllImport("hid.dll")]
        public static extern int HidP_GetValueCaps(HIDP_REPORT_TYPE ReportType, ref byte ValueCaps, ref ushort ValueCapsLength, IntPtr PreparsedData);

        public struct HIDD_ATTRIBUTES
        {
            /// <summary>
            /// Marshaled size is 12 bytes: 4 + 3 × 2 = 10, padded to a multiple of 4.
            /// </summary>
            public Int32 Size;
            public UInt16 VendorID;
            public UInt16 ProductID;
            public UInt16 VersionNumber;
        }

        public struct HIDP_CAPS
        {
            public UInt16 Usage;
            public UInt16 UsagePage;
            public UInt16 InputReportByteLength;
            public UInt16 OutputReportByteLength;
            public UInt16 FeatureReportByteLength;
            /// <summary>
            /// Marshaled as 17 inline UInt16 values (34 bytes) rather than a pointer, which keeps
            /// the later counts at their native offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=17)]
            public UInt16[] Reserved;
            public UInt16 NumberLinkCollectionNodes;
            public UInt16 NumberInputButtonCaps;
            public UInt16 NumberInputValueCaps;
            public UInt16 NumberInputDataIndices;
            public UInt16 NumberOutputButtonCaps;
            public UInt16 NumberOutputValueCaps;
            public UInt16 NumberOutputDataIndices;
            public UInt16 NumberFeatureButtonCaps;
            public UInt16 NumberFeatureValueCaps;
            public UInt16 NumberFeatureDataIndices;
        }

        /// <summary>
        /// Values are 0, 1 and 2 in declared order, matching the native report types.
        /// </summary>
        public enum HIDP_REPORT_TYPE : int
        {
            HidP_Input,
            HidP_Output,
            HidP_Feature
        }

        /// <summary>
        /// Explicit offsets pin each field to its native position, so each marshaled entry lines up
        /// with what HidP_GetValueCaps writes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct HIDP_VALUE_CAPS
        {
            [FieldOffset(0)]
            public UInt16 UsagePage;
            [FieldOffset(2)]
            public byte ReportID;
            /// <summary>
            /// I1 makes each flag a single byte, like the native BOOLEAN; the default four-byte
            /// bool marshaling would not fit a one-byte slot.
            /// </summary>
            [FieldOffset(3), MarshalAs(UnmanagedType.I1)]
            public bool IsAlias;
            [FieldOffset(4)]
            public UInt16 BitField;
            [FieldOffset(6)]
            public UInt16 LinkCollection;
            [FieldOffset(8)]
            public UInt16 LinkUsage;
            [FieldOffset(10)]
            public UInt16 LinkUsagePage;
            [FieldOffset(12), MarshalAs(UnmanagedType.I1)]
            public bool IsRange;
            [FieldOffset(13), MarshalAs(UnmanagedType.I1)]
            public bool IsStringRange;
            [FieldOffset(14), MarshalAs(UnmanagedType.I1)]
            public bool IsDesignatorRange;
            [FieldOffset(15), MarshalAs(UnmanagedType.I1)]
            public bool IsAbsolute;
            [FieldOffset(16), MarshalAs(UnmanagedType.I1)]
            public bool HasNull;
            [FieldOffset(17)]
            public Char Reserved;
            [FieldOffset(18)]
            public UInt16 BitSize;
            [FieldOffset(20)]
            public UInt16 ReportCount;
            /// <summary>
            /// Reserved2a through Reserved2e are five consecutive reserved UInt16 values covering
            /// offsets 22 to 31.
            /// </summary>
            [FieldOffset(22)]
            public UInt16 Reserved2a;
            [FieldOffset(24)]
            public UInt16 Reserved2b;
            [FieldOffset(26)]
            public UInt16 Reserved2c;
            [FieldOffset(28)]
            public UInt16 Reserved2d;
            [FieldOffset(30)]
            public UInt16 Reserved2e;
            [FieldOffset(32)]
            public UInt32 UnitsExp;
            [FieldOffset(36)]
            public UInt32 Units;
            [FieldOffset(40)]
            public Int32 LogicalMin;
            [FieldOffset(44)]
            public Int32 LogicalMax;
            [FieldOffset(48)]
            public Int32 PhysicalMin;
            [FieldOffset(52)]
            public Int32 PhysicalMax;
            /// <summary>
            /// Both fields start at offset 56 and share storage, as in the native union; IsRange
            /// tells which reading applies.
            /// </summary>
            [FieldOffset(56)]
            public Range Range;
            [FieldOffset(56)]
            public Range NotRange;
        }

        /// <summary>
        /// Single-usage reading of the offset-56 union: Usage, StringIndex, DesignatorIndex and
        /// DataIndex, each followed by a reserved UInt16.
        /// </summary>
        public struct NotRange
        {
            public UInt16 Usage;
            public UInt16 Reserved1;
            public UInt16 StringIndex;
            public UInt16 Reserved2;
            public UInt16 DesignatorIndex;
            public UInt16 Reserved3;
            public UInt16 DataIndex;
            public UInt16 Reserved4;
        };

        /// <summary>
        /// Range reading of the same union as min/max pairs. Each reading is eight UInt16 values
        /// (16 bytes), so an entry ends at 56 + 16 = 72 bytes.
        /// </summary>
        public struct Range
        {
            public UInt16 UsageMin;
            public UInt16 UsageMax;
            public UInt16 StringMin;
            public UInt16 StringMax;
            public UInt16 DesignatorMin;
            public UInt16 DesignatorMax;
            public UInt16 DataIndexMin;
            public UInt16 DataIndexMax;
        };
    }
}
