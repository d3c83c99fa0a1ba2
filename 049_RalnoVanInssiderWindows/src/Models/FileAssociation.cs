/*
 * Carries the four strings that describe a file-type association: the extension, a program
 * identifier, a readable description and the path of the executable that opens it. None is
 * checked, and each is null until assigned.
 */
namespace RalnoVan.Inssider.Windows.Models
{
    public class FileAssociation
    {
        private string extension;
        private string progId;
        private string fileTypeDescription;
        private string executableFilePath;

        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        public string ProgId
        {
            get { return progId; }
            set { progId = value; }
        }

        public string FileTypeDescription
        {
            get { return fileTypeDescription; }
            set { fileTypeDescription = value; }
        }

        public string ExecutableFilePath
        {
            get { return executableFilePath; }
            set { executableFilePath = value; }
        }
    }
}
