using System.IO;

namespace RalnoVan.Core.IO
{
    /// <summary>
    /// A recording file at a path, holding data of one <see cref="FileType"/>.
    /// </summary>
    public class DataFile : IFile
    {
        private readonly string _path;
        private readonly FileType _type;

        public DataFile(string path, FileType type)
        {
            _path = path;
            _type = type;
        }

        public Stream CreateStream(bool read)
        {
            return read
                ? new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
                : new FileStream(_path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }
    }
}
