/*
 * Base for providers of OUI file locations: a working file, a backup file, a log path and a stream
 * of OUI data that is not updated, all set by subclasses. The constants name the working file, its
 * backup and the error log.
 */
using System.ComponentModel.Composition;
using System.IO;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
  public abstract class OuiPathsProvider
  {
    protected const string OUI_NEW_FILE_NAME = "RalnoVan-OUI";
    protected const string OUI_OLD_FILE_NAME = "RalnoVan-OUI.backup";
    protected const string OUI_CONNECTION_ERROR_LOG = "ConnectionErrorLog";

    public string ItsWorkingOuiFile { get; protected set; }
    public string ItsBackupOuiFile { get; protected set; }
    public string ItsLogPath { get; protected set; }
    public Stream ItsNonUpdatingOuiStream { get; protected set; }
  }
}
