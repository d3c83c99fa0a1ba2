using System;

namespace RalnoVan.Tonic.Common.Events
{
    /// <summary>
    /// The files of one capture to load: the spectrum capture (.wsx), the 802.11 capture and the
    /// .tonic archive they were unpacked from; any of them may be null.
    /// </summary>
    public class CaptureFileParseRequestEventArgs : EventArgs
    {
        public string SpectrumCapturePath { get; private set; }

        public string Dot11CapturePath { get; private set; }

        public string TonicFilePath { get; private set; }

        /// <summary>
        /// True when the files were unpacked from a .tonic archive.
        /// </summary>
        public bool IsTonicFile { get; private set; }

        /// <summary>
        /// The spectrum capture, under the name the spectrum graphs read it by.
        /// </summary>
        public string FilePathToBeParsed
        {
            get { return SpectrumCapturePath; }
        }

        public CaptureFileParseRequestEventArgs(string spectrumCapturePath, string dot11CapturePath, string tonicFilePath, bool isTonicFile)
        {
            SpectrumCapturePath = spectrumCapturePath;
            Dot11CapturePath = dot11CapturePath;
            TonicFilePath = tonicFilePath;
            IsTonicFile = isTonicFile;
        }
    }
}
