using System;
using System.IO;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Cloud.WindowsTools
{
    /// <summary>
    /// Opens a named storage and a path inside it. The storage is a folder tree on this machine,
    /// so nothing is sent anywhere and the proxy settings it is given are not needed.
    /// </summary>
    public class StorageConnector
    {
        private readonly string _storageRoot;

        /// <param name="settingsAccessor">The caller's settings (its proxy list).</param>
        /// <param name="storageRoot">Folder that holds the storages; null for the user's local application data.</param>
        public StorageConnector(IAppSettingsAccessor settingsAccessor, string storageRoot)
        {
            _storageRoot = storageRoot ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalnoVan", "Storage");
        }

        /// <summary>
        /// The folder of the given path in the given storage, created when missing.
        /// </summary>
        public string OpenFolder(string storageName, string storagePath)
        {
            return Directory.CreateDirectory(Path.Combine(_storageRoot, storageName, storagePath)).FullName;
        }
    }
}
