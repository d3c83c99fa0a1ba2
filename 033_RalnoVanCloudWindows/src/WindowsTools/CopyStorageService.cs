using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Cloud.WindowsTools
{
    /// <summary>
    /// Takes the place of the cloud session upload for the crash post-processor: each session the
    /// cache sends is copied into a path of a storage instead. The other cloud calls are not made
    /// by the post-processor and are refused.
    /// </summary>
    public class CopyStorageService : IRalnoVanWiFiInfoService
    {
        private readonly StorageConnector _connector;
        private readonly string _storageName;
        private readonly string _storagePath;
        private int _copied;

        public CopyStorageService(StorageConnector connector, IAppSettingsAccessor settingsAccessor, string storageName, string storagePath)
        {
            _connector = connector;
            _storageName = storageName;
            _storagePath = storagePath;
        }

        /// <summary>
        /// Writes the session to "&lt;tag&gt;_&lt;n&gt;.sesh" in the storage path, the tag being the
        /// token the cache passes (the crash id). A copy that cannot be written answers with no
        /// status, as an unreachable server does, so the cache keeps the session.
        /// </summary>
        public Task<RalnoVanWebResponse> SendSessionAsync(string authToken, uint? teamId, string jsonPayload, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                var folder = _connector.OpenFolder(_storageName, _storagePath);
                var name = string.Format(CultureInfo.InvariantCulture, "{0}_{1}.sesh", authToken ?? "session", Interlocked.Increment(ref _copied));
                File.WriteAllText(Path.Combine(folder, name), jsonPayload);
                return Task.FromResult(new RalnoVanWebResponse { StatusCode = HttpStatusCode.Created, IsSuccess = true });
            }
            catch (IOException e)
            {
                return Task.FromResult(new RalnoVanWebResponse { StatusCode = 0, Content = e.Message });
            }
            catch (UnauthorizedAccessException e)
            {
                return Task.FromResult(new RalnoVanWebResponse { StatusCode = 0, Content = e.Message });
            }
        }

        public bool IsSuccess(HttpStatusCode status)
        {
            return (int)status >= 200 && (int)status < 300;
        }

        public Task<RalnoVanWebResponse> SendSiteInfoRequestAsync(string authToken, uint? teamId, string bssids, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task<RalnoVanWebResponse> SendApAliasRequestAsync(string authToken, uint teamId, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task<RalnoVanWebResponse> SendNewAliasesAsync(string authToken, uint teamId, string jsonPayload, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        public Task<RalnoVanWebResponse> SendUpdatedAliasAsync(string authToken, uint teamId, long aliasId, string jsonPayload, CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }
    }
}
