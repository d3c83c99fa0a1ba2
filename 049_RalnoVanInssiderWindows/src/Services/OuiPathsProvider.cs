/*
 * Builds the three file paths used for OUI data, all inside the application user folder. These are
 * the working OUI file the downloader writes, the backup copy it falls back to, and a connection
 * error log. The paths are fixed at construction, and only subclasses can change them.
 */
using System.ComponentModel.Composition;
using System.IO;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public class OuiPathsProvider
    {
        protected const string OUI_NEW_FILE_NAME = "RalnoVan-OUI";
        protected const string OUI_OLD_FILE_NAME = "RalnoVan-OUI.backup";
        protected const string OUI_CONNECTION_ERROR_LOG = "ConnectionErrorLog";

        string _itsWorkingOuiFile;
        public string ItsWorkingOuiFile
        {
            get { return _itsWorkingOuiFile; }
            protected set { _itsWorkingOuiFile = value; }
        }

        string _itsBackupOuiFile;
        public string ItsBackupOuiFile
        {
            get { return _itsBackupOuiFile; }
            protected set { _itsBackupOuiFile = value; }
        }

        string _itsLogPath;
        public string ItsLogPath
        {
            get { return _itsLogPath; }
            protected set { _itsLogPath = value; }
        }

        [ImportingConstructor]
        public OuiPathsProvider()
        {
            // App.AppUserFolder is read once here, so later changes to it are not reflected in
            // these paths.
            ItsWorkingOuiFile = Path.Combine(App.AppUserFolder, OUI_NEW_FILE_NAME);
            ItsBackupOuiFile = Path.Combine(App.AppUserFolder, OUI_OLD_FILE_NAME);
            ItsLogPath = Path.Combine(App.AppUserFolder, OUI_CONNECTION_ERROR_LOG);
        }
    }
}
