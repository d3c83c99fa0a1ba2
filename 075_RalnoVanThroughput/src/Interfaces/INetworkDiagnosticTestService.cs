using System.Threading.Tasks;

using RalnoVan.Throughput.Enums;

namespace RalnoVan.Throughput.Interfaces
{
    /// <summary>
    /// Entry point other parts of the application use to run a connection speed check.
    /// </summary>
    public interface INetworkDiagnosticTestService
    {
        /// <summary>
        /// Starts the testing process. Connects to the server and runs the tests in the order the test
        /// identifiers are received.
        /// </summary>
        /// <param name="testTypes">
        /// A value of type <see cref="NetworkDiagnosticTestTypes"/> that determines the tests to be performed.
        /// </param>
        /// <returns>
        /// A task object.
        /// </returns>
        Task StartTests(NetworkDiagnosticTestTypes testTypes = NetworkDiagnosticTestTypes.UploadTest | NetworkDiagnosticTestTypes.DownloadTest);
    }
}
