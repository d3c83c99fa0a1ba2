/*
 * Message type codes: the numeric value becomes the first byte of each outgoing message, and
 * DownloadTest dispatches on these codes.
 */
namespace RalnoVan.Throughput.Enums
{
    internal enum NetworkDiagnosticTestMessages
    {
        CommFailure = 0,
        SRVQueue = 1,
        MessageLogin = 2,
        TestPrepare = 3,
        TestStart = 4,
        TestMessage = 5,
        TestFinalize = 6,
        MessageError = 7,
        MessageResult = 8,
        MessageLogout = 9,
        MessageWaiting = 10,
        MessageExtendedLogin = 11
    }
}
