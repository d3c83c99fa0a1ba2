using RalnoVan.Throughput.Enums;
using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Interfaces
{
    /// <summary>
    /// One test within a session, advanced by each control message the session receives.
    /// </summary>
    internal interface INetworkDiagnosticTest
    {
        /// <summary>
        /// Executes a given test.
        /// </summary>
        /// <returns>
        /// True if the test has completed or an error has occured, false otherwise.
        /// </returns>
        bool RunTest(NetworkDiagnosticTestMessages messageType, NetworkDiagnosticTestMessageContent messageContent);
    }
}
