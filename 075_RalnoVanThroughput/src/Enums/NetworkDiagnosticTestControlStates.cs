/*
 * Control-exchange states, numbered zero through three in declared order.
 */
namespace RalnoVan.Throughput.Enums
{
    internal enum NetworkDiagnosticTestControlStates
    {
        LogOut = 0,
        LoginSend = 1,
        WaitForTestIds = 2,
        WaitForMessageResults = 3
    }
}
