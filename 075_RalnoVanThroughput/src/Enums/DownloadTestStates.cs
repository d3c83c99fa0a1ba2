/*
 * Download test states, which DownloadTest.RunTest moves forward in declared order.
 */
namespace RalnoVan.Throughput.Enums
{
    internal enum DownloadTestStates
    {
        WaitForTestPrepare = 0,
        WaitForTestStart = 1,
        WaitForFirstTestMessage = 2,
        WaitForTestMessageOrTestFinish = 3,
        TestFinished = 4
    }
}
