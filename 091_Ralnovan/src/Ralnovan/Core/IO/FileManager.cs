using System.Collections.Generic;
using System.IO;

namespace RalnoVan.Core.IO
{
    /// <summary>
    /// Knows the folder recordings are written to and the files being written now.
    /// </summary>
    public class FileManager
    {
        private readonly List<IFile> _files = new List<IFile>();

        protected FileManager()
        {
            DefaultPath = Path.GetTempPath();
        }

        /// <summary>
        /// Folder new recordings go to.
        /// </summary>
        public string DefaultPath { get; set; }

        public void AddFile(IFile file)
        {
            lock (_files) _files.Add(file);
        }

        public void RemoveFile(IFile file)
        {
            lock (_files) _files.Remove(file);
        }

        public void FileRemove(IFile file)
        {
            RemoveFile(file);
        }

        /// <summary>
        /// Moves a file to a new path, replacing a file already there.
        /// </summary>
        public static void MoveFile(string sourcePath, string destinationPath)
        {
            if (File.Exists(destinationPath))
            {
                File.Delete(destinationPath);
            }

            File.Move(sourcePath, destinationPath);
        }
    }
}
