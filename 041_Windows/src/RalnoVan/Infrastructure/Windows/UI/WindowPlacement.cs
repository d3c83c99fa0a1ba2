using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;

namespace RalnoVan.Infrastructure.Windows.UI
{
    /// <summary>
    /// Saves a window's native placement as XML and applies it again later, so size, position and
    /// state survive a restart.
    /// </summary>
    public static class WindowPlacement
    {
        private static readonly System.Text.Encoding Encoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// One serializer is reused because building an XmlSerializer for a type is costly; the
        /// same instance reads and writes the stored XML.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// Returns an XML blob containing the window placement for the windowHandle window.
        /// Used to save XML placement info to a file (e.g. settings).
        /// </summary>
        public static string GetPlacement(IntPtr windowHandle)
        {
            // The return value is ignored, so if the call fails the default struct is still
            // serialized.
            GetWindowPlacement(windowHandle, out var placement);

            string result = null;

            using (var memoryStream = new MemoryStream())
            using (var xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8))
            {
                Serializer.Serialize(xmlTextWriter, placement);
                byte[] xmlBytes = memoryStream.ToArray();
                // The bytes are decoded as UTF-8 because the writer above was given UTF-8.
                result = Encoding.GetString(xmlBytes);
            }

            return result;
        }

        /// <summary>
        /// Returns an XML blob containing the window placement for the window.
        /// Used to save XML placement info to a file (e.g. settings).
        /// </summary>
        public static string GetPlacement(this Window window)
        {
            return GetPlacement(new WindowInteropHelper(window).Handle);
        }

        /// <summary>
        /// Applies saved window placement info from the passed in XML string.
        /// Used to set the placement XML from a file (e.g. settings).
        /// </summary>
        /// <remarks>
        /// Because sometimes the placement xml is malformed, deserialize is wrapped in try catch.
        /// </remarks>
        public static void SetPlacement(IntPtr windowHandle, string placementXml)
        {
            if (string.IsNullOrEmpty(placementXml))
            {
                return;
            }

            // UTF-8 here matches the encoding used by GetPlacement, so saved text reads back the
            // same.
            byte[] xmlBytes = Encoding.GetBytes(placementXml);

            try
            {
                using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                {
                    var placement = (WINDOWPLACEMENT)Serializer.Deserialize(memoryStream);
                    // SetWindowPlacement requires length to hold the struct size, so it is set
                    // here rather than taken from the XML.
                    placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT)); // normalized to 44
                    placement.flags = 0x04; // flag for WPF setWindowPlacement api desired
                                            //change try restore this, this is part of getting rid of the screen shoudld say restoring in uc windows, and causeing it to be too big
                    placement.showCmd = placement.showCmd == /* SW.SHOWMINIMIZED */ 0x02 ? 0x04 /* SW.RESTORE*/ : placement.showCmd;
                    // Malformed XML makes Deserialize throw InvalidOperationException, caught
                    // below, so a bad saved value leaves the window as it is.
                    SetWindowPlacement(windowHandle, ref placement);
                }
            }
            catch (InvalidOperationException)
            {
                //Sometimes the xml was malformed
            }
            catch (TypeInitializationException)
            {
            }
        }

        /// <summary>
        /// Applies saved window placement info from the passed in XML string.
        /// Used to set the placement XML from a file (e.g. settings).
        /// </summary>
        public static void SetPlacement(this Window window, string placementXml)
        {
            SetPlacement(new WindowInteropHelper(window).Handle, placementXml);
        }

        /// <summary>
        /// Keep window centered along parent window's center, regardless of the window's size.
        /// </summary>
        /// <param name="window">Window to be centered</param>
        public static void KeepWindowCenteredToOwner(this Window window)
        {
            // Uses Width and Height, not actual sizes, so the result depends on those being set.
            // Owner must not be null. Example: owner at 100 with width 800 and window width 400
            // gives 100 + 400 - 200 = 300.
            window.Left = window.Owner.Left + ((window.Owner.Width / 2) - (window.Width / 2));
            window.Top = window.Owner.Top + ((window.Owner.Height / 2) - (window.Height / 2));
        }
    }
}
