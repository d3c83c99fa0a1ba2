/*
 * Runs crash post-processing from the command line: it reads a crash id, a session id and an
 * optional proxy host and port, builds storage and session caching around a settings accessor,
 * then awaits processing of that crash under a timeout. The cache session is initialized before
 * the session service is built from it. MySettingsAccessor answers only the "ProxyList" key.
 */
using RalnoVan.Cloud.Services;
using RalnoVan.Cloud.WindowsTools;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RalnoVan.Cloud.Windows.PostProcessor
{
    public class Program
    {
        private static async Task<int> Main(string[] args)
        {
            if (args.Length < 2)
            {
                return 1;
            }

            string crashId = args[0];
            string sessionId = args[1];
            string proxyHttp = string.Empty;
            string proxyPort = string.Empty;
            // Proxy values are taken only with exactly four arguments; with three, the third is
            // ignored and both stay empty.
            if (args.Length == 4)
            {
                proxyHttp = args[2];
                proxyPort = args[3];
            }

            var settingsAccessor = new MySettingsAccessor(proxyHttp, proxyPort);
            var cacheService = new SessionCacheService(
                new CopyStorageService(new StorageConnector(settingsAccessor, null), settingsAccessor, "<storage-name>", "<storage-path>"), null);
            cacheService.InitializeSession(sessionId);

            var sessionService = new SessionService(cacheService);
            // The token cancels itself once the delay from WaitAndProcessTime elapses, and a
            // cancellation is reported as a timeout below.
            CancellationTokenSource tokenSource = new CancellationTokenSource(sessionService.WaitAndProcessTime());
            try
            {
                bool processed = await PostProcessService.ProcessACrashAsync(cacheService, crashId, tokenSource.Token);
                if (processed)
                {
                    return 0;
                }
                MessageBox.Show("Post processor failed to process the crash.", "Post Processor Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (OperationCanceledException)
            {
                MessageBox.Show("Post processor timed out.", "Post Processor Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after either failure message, so it returns the same code as success; only
            // too few arguments returns 1.
            return 0;
        }
    }

    public class MySettingsAccessor : IAppSettingsAccessor
    {
        private readonly string _proxyHttp;
        private readonly string _proxyPort;

        public MySettingsAccessor(
            [CanBeNull] string proxyHttp,
            [CanBeNull] string proxyPort)
        {
            _proxyHttp = proxyHttp;
            _proxyPort = proxyPort;
        }

        public T ReadDefaultSetting<T>(string key)
        {
            if (key == "ProxyList")
            {
                StringCollection proxyList = new StringCollection();
                // Null becomes an empty string, so the list always holds two entries, host then
                // port: ["", ""] when no proxy was given.
                proxyList.Add(_proxyHttp ?? "");
                proxyList.Add(_proxyPort ?? "");

                // The double cast throws InvalidCastException unless T can hold a StringCollection
                // by reference.
                return (T)(object)proxyList;
            }
            return default(T);
        }

        /// <summary>
        /// Writes are discarded, so reads never reflect them.
        /// </summary>
        public void WriteDefaultSetting<T>(string key, T value)
        {
        }
    }

}
