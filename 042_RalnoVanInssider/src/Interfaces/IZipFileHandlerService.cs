/*
 * Parses a tonic-extension file, or compresses a folder into a tonic file under a given name.
 */
namespace RalnoVan.Inssider.Interfaces
{
    public interface IZipFileHandlerService
    {
        void ParseFileWithExtensionTonic(string tonicFilePath);
        void CompressFolderToTonic(string currentFolderPath, string compressionFileName);
    }
}
