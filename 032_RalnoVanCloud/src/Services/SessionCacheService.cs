/*
 * Saves session data as hidden JSON files in a cache folder and later sends those files to a web
 * service. Each file is then deleted or kept depending on the response. CacheSession writes one
 * file per call. SendCachedEventsFromPreviousSessionsAsync first waits until no unexpired marker
 * files remain in the folder, then lists the cached files and sends them one by one. Before
 * sending, it writes its own marker file, and it removes that marker only if every send succeeded.
 * The marker's creation time is taken from its file name, and ItsCacheSendCancelMinutes sets how
 * long the marker blocks other senders. InitializeWithCacheFolderPath must run before the other
 * methods, because they all read the folder path it stores.
 */
using RalnoVan.Cloud.Constants;
using RalnoVan.Cloud.Extensions;
using RalnoVan.Cloud.Helpers;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RalnoVan.Cloud.Services
{
    [Export(typeof(ISessionCacheService))]
    public partial class SessionCacheService : ISessionCacheService
    {
        private readonly IRalnoVanWiFiInfoService _wfApiService;
        /// <summary>
        /// Length of the marker's active window: a marker named for second T holds off sending
        /// until T plus 540 seconds.
        /// </summary>
        private readonly int _itsCacheSendCancelMinutes = 9;
        private string _cacheFolderPath;
        private IAppSettingsAccessor _appSettingsAccessor;
        
        public int ItsCacheSendCancelMinutes
        {
            get { return _itsCacheSendCancelMinutes; }
        }
        [ImportingConstructor]
        public SessionCacheService(IRalnoVanWiFiInfoService sessionWebRequester, IAppSettingsAccessor settingsAccessor)
        {
            _wfApiService = sessionWebRequester;
            _appSettingsAccessor = settingsAccessor;
        }

        public void InitializeWithCacheFolderPath([NotNull]string cacheFolderPath)
        {
            _cacheFolderPath = cacheFolderPath;
        }

        /// <summary>
        /// Returns false only when the token is cancelled while waiting for markers to expire. It
        /// returns true when there is nothing to send; otherwise it returns the result of the send
        /// pass.
        /// </summary>
        public async Task<bool> SendCachedEventsFromPreviousSessionsAsync([CanBeNull]string authToken, [NotNull]CancellationToken cancellationToken)
        {
            if (!await WaitUntilNoActiveCancelTokenAsync(cancellationToken))
            {
                return false;
            }
            var cachedSessionFilePaths = GetCachedSessionFilesPathList("*.sesh");
            if (cachedSessionFilePaths == null || cachedSessionFilePaths.Length == 0)
            {
                // A missing folder or an error while listing files gives null, which is treated
                // the same as an empty folder, so the call counts as a success.
                return true;
            }
            return await SendAllCachedSessionFilesFromPath(authToken, cancellationToken, cachedSessionFilePaths);
        }
        [CanBeNull]
        string[] GetCachedSessionFilesPathList(string searchPattern)
        {
            int noCachedSessionFolder;
            if(Directory.Exists(_cacheFolderPath))
            {
                noCachedSessionFolder = 0;
            }
            else
            {
                noCachedSessionFolder = 1;
            }
            if(1 == noCachedSessionFolder)
            {
                return null;
            }
            string[] cachedSessionFilePaths = null;
            try{
                cachedSessionFilePaths = Directory.GetFiles(_cacheFolderPath, searchPattern);
            }
            catch (ArgumentException e)
            {
                FileExceptionHandler.LogException("GetCachedSessionFilesPathList. Error listing files. Exception: {0}", e);
            }
            catch (PathTooLongException e)
            {
                FileExceptionHandler.LogException("GetCachedSessionFilesPathList. Error listing files. Exception: {0}", e);
            }
            catch (DirectoryNotFoundException e)
            {
                FileExceptionHandler.LogException("GetCachedSessionFilesPathList. Error listing files. Exception: {0}", e);
            }
            catch (IOException e)
            {
                FileExceptionHandler.LogException("GetCachedSessionFilesPathList. Error listing files. Exception: {0}", e);
            }
            catch (UnauthorizedAccessException e)
            {
                FileExceptionHandler.LogException("GetCachedSessionFilesPathList. Error listing files. Exception: {0}", e);
            }
            return cachedSessionFilePaths;
        }
        [CanBeNull]
        string CachedSessionFileRawContentIfFileExists(string cachedSessionFilePath)
        {
            try
            {
                return File.ReadAllText(cachedSessionFilePath);
            }
            catch (ArgumentException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            catch (PathTooLongException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            catch (DirectoryNotFoundException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            catch (IOException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            catch (UnauthorizedAccessException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            catch (NotSupportedException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            catch (System.Security.SecurityException e)
            {
                FileExceptionHandler.LogException("CachedSessionFileRawContentIfFileExists.ReadAllText. Error reading file. Exception: {0}", e);
            }
            return null;
        }

        /// <summary>
        /// Every exception is swallowed and only its message is logged, so callers carry on whether
        /// or not the file was removed.
        /// </summary>
        void DeleteCachedSessionFileIfExists([NotNull]string cachedSessionFilePath)
        {
            try
            {
                File.Delete(cachedSessionFilePath);
            }
            catch (Exception e)
            {
                FileExceptionHandler.LogException("DeleteCachedSessionFileIfExists. Exception: {0}", e?.Message);
            }
        }
        /// <summary>
        /// Failures at any step are logged and swallowed, so a session that fails to save is lost
        /// without the caller knowing.
        /// </summary>
        public void CacheSession([NotNull]Session session)
        {
            try
            {
                int noSessionCacheDir;
                if(Directory.Exists(_cacheFolderPath))
                {
                    noSessionCacheDir = 0;
                }
                else
                {
                    noSessionCacheDir = 1;
                }
                if(noSessionCacheDir != 0)
                {
                    var cacheDirInfo = Directory.CreateDirectory(_cacheFolderPath);
                    // A newly created cache folder is marked hidden; an existing folder keeps its
                    // attributes.
                    cacheDirInfo.Attributes |= FileAttributes.Hidden;
                }
                // The file is named after the current UTC time in Unix seconds with a .sesh
                // extension, which is the pattern the send pass searches for.
                var cachedSessionFilePath = Path.Combine(_cacheFolderPath, string.Format(CultureInfo.InvariantCulture, "{0}.sesh", DateTime.UtcNow.ToUnixTime()));
                var rawSessionJSON = session.GetSessionAsJSONString();
                File.WriteAllText(cachedSessionFilePath, rawSessionJSON);
                File.SetAttributes(cachedSessionFilePath, File.GetAttributes(cachedSessionFilePath) | FileAttributes.Hidden);
            }
            catch (Exception e)
            {
                FileExceptionHandler.LogException("CacheSession, exception: {0}", e?.Message);
            }
        }
        
        /// <summary>
        /// Records in the default settings that a cache send was cut short. When no settings
        /// accessor was supplied, nothing is recorded.
        /// </summary>
        void UserFeedback(bool isItsCacheSendCanceled)
        {
            if (_appSettingsAccessor == null)
            {
                return;
            }
            _appSettingsAccessor.WriteDefaultSetting<bool>(NetHealthConstants.NETHEALTH_SETTINGS_KEY_ITS_CACHE_SEND_CANCELED, isItsCacheSendCanceled);
        }
        async Task<bool> WaitUntilNoActiveCancelTokenAsync(CancellationToken cancellationToken)
        {
            // With no cache folder, no marker can exist, so there is nothing to wait for.
            if (!Directory.Exists(_cacheFolderPath))
            {
                return true;
            }
            // Each pass lists the markers and checks them in order. Expired or unreadable ones are
            // deleted during the check, and checking stops at the first active one. The loop then
            // waits a second and lists again, so it ends only when no markers remain or the token
            // is cancelled.
            while (!cancellationToken.IsCancellationRequested)
            {
                var cancelTokenFilePaths = GetCachedSessionFilesPathList("*_Ass");
                if (cancelTokenFilePaths == null || cancelTokenFilePaths.Length == 0)
                {
                    return true;
                }
                foreach (var cancelTokenFilePath in cancelTokenFilePaths)
                {
                    if (IsCancelTokenActive(cancelTokenFilePath))
                    {
                        break;
                    }
                }
                try
                {
                    // A cancelled delay is caught so the loop condition, not the exception, ends
                    // the wait and returns false.
                    await Task.Delay(1000, cancellationToken);
                }
                catch (TaskCanceledException)
                {
                }
            }
            return false;
        }
        /// <summary>
        /// Expired markers are deleted here as a side effect, which is what lets the wait loop
        /// eventually find an empty list.
        /// </summary>
        bool IsCancelTokenActive(string cancelTokenFilePath)
        {
            DateTime tokenFileCreationTime;
            var fileCouldBeRead = GetTokenFileCreationTimeIfTokenExists(cancelTokenFilePath, out tokenFileCreationTime);
            if (!fileCouldBeRead)
            {
                return false;
            }
            // Example: a marker for second 100 is active while 100 plus 540 seconds is later than
            // now, so from second 640 onward it is deleted and counts as inactive.
            if (tokenFileCreationTime.AddMinutes(_itsCacheSendCancelMinutes) > DateTime.UtcNow)
            {
                return true;
            }
            DeleteCachedSessionFileIfExists(cancelTokenFilePath);
            return false;
        }
        bool GetTokenFileCreationTimeIfTokenExists(string tokenFilePath, out DateTime tokenFileCreationTime)
        {
            tokenFileCreationTime = DateTime.MinValue;
            // The creation time is taken from the file name's text before its first underscore. A
            // name without an underscore is deleted and treated as inactive, as is text that does
            // not parse as a number.
            string[] contents = Path.GetFileName(tokenFilePath).Split(new[] { '_' }, 2);
            // Splitting "100_Ass" at most once gives "100" and "Ass". A name with no underscore
            // gives a single part.
            if (contents.Length != 2)
            {
                DeleteCachedSessionFileIfExists(tokenFilePath);
                return false;
            }
            double cancelTokenFileCreationTimeEpochSeconds;
            if (!double.TryParse(contents[0], out cancelTokenFileCreationTimeEpochSeconds))
            {
                DeleteCachedSessionFileIfExists(tokenFilePath);
                return false;
            }
            tokenFileCreationTime = cancelTokenFileCreationTimeEpochSeconds.EpochSecondsToUTCTime();
            return true;
        }
        /// <summary>
        /// Returns the marker path even when writing it failed and was logged, so the caller later
        /// tries to delete a file that may not exist.
        /// </summary>
        string CreateCancelTokenFile()
        {
            // The name stores whole seconds since the Unix epoch, the time the marker's check reads.
            var seconds = (uint)DateTime.UtcNow.ToUnixTime();
            var cancelTokenFilePath = Path.Combine(_cacheFolderPath, string.Format(CultureInfo.InvariantCulture, "{0}_Ass", seconds));
            try{
                File.WriteAllText(cancelTokenFilePath, string.Empty);
                File.SetAttributes(cancelTokenFilePath, File.GetAttributes(cancelTokenFilePath) | FileAttributes.Hidden);

            }
            catch (UnauthorizedAccessException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            catch (ArgumentException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            catch (PathTooLongException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            catch (DirectoryNotFoundException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            catch (IOException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            catch (NotSupportedException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            catch (System.Security.SecurityException e)
            {
                FileExceptionHandler.LogException("CreateCancelTokenFile. Exception: {0}", e);
            }
            return cancelTokenFilePath;
        }

        async Task<bool> SendAllCachedSessionFilesFromPath([CanBeNull]string authToken, [NotNull]CancellationToken cancellationToken,  [NotNull]string[] cachedSessionFilePaths)
        {
            // The marker is written before any send, so a concurrent call to
            // SendCachedEventsFromPreviousSessionsAsync waits in the marker loop instead of
            // sending the same files.
            var cancelTokenFilePath = CreateCancelTokenFile();
            var allCachedSessionsSentSuccessfully = true;
            foreach(var cachedSessionFilePath in cachedSessionFilePaths)
            {
                // Files that cannot be read are skipped and left in place, and they do not make
                // the overall result false.
                var rawCachedSession = CachedSessionFileRawContentIfFileExists(cachedSessionFilePath);
                if(null != rawCachedSession)
                {
                    Session cachedSession;
                    try
                    {
                        cachedSession = JsonConvert.DeserializeObject<Session>(rawCachedSession);
                    }
                    catch (JsonException)
                    {
                        // Content that is not valid JSON is skipped and the file stays on disk.
                        // The overall result is unaffected, so a batch with only malformed files
                        // still returns true.
                        continue;
                    }
                    // A file holding only the null literal gives no session and is kept the same way.
                    if(null == cachedSession)
                    {
                        continue;
                    }
                    // The session is sent in its re-serialized form rather than as the file's
                    // original text.
                    var response = await _wfApiService.SendSessionAsync(authToken, cachedSession.ItsTeamId, cachedSession.GetSessionAsJSONString(), cancellationToken);
                    var shouldDeleteCachedSession = _wfApiService.IsSuccess(response.StatusCode);
                    // A success status or an Unauthorized response removes the cached file, so
                    // neither case is retried. Any other response keeps the file for a later pass.
                    if (shouldDeleteCachedSession || response.TheWebResponseCode == WebResponseCode.Unauthorized)
                    {
                        DeleteCachedSessionFileIfExists(cachedSessionFilePath);
                        continue;
                    }
                    allCachedSessionsSentSuccessfully = false;
                    // Only network errors and rate limiting set the canceled flag in settings;
                    // other failures just make the result false.
                    if (response.TheWebResponseCode == WebResponseCode.NetworkError ||
                        response.TheWebResponseCode == WebResponseCode.RateLimited)
                    {
                        UserFeedback(true);
                    }
                }
            }
            // When any send failed, the marker is left in place, so later calls wait until it
            // expires after ItsCacheSendCancelMinutes before retrying.
            if (allCachedSessionsSentSuccessfully)
            {
                DeleteCachedSessionFileIfExists(cancelTokenFilePath);
            }
            return allCachedSessionsSentSuccessfully;
        }
    }
}
