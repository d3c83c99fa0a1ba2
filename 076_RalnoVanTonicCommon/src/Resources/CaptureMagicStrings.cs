using System.IO;

namespace RalnoVan.Tonic.Common.Resources
{
    /// <summary>
    /// Fixed names and places the capture code works with.
    /// </summary>
    public static class CaptureMagicStrings
    {
        public static class CaptureFilePath
        {
            private static readonly string TemporaryRoot = Path.Combine(Path.GetTempPath(), "RalnoVan", "Capture");

            /// <summary>
            /// Folder of the temporary sweep recordings; everything in it is deleted when the data model is disposed.
            /// </summary>
            public static string TemporaryWsxFolderPath
            {
                get { return Path.Combine(TemporaryRoot, "Wsx"); }
            }

            /// <summary>
            /// Folder that an opened capture archive is extracted into.
            /// </summary>
            public static string TemporaryExtractedFilePath
            {
                get { return Path.Combine(TemporaryRoot, "Extracted"); }
            }
        }
    }
}
