/*
 * Upload test states, numbered in the order a run passes through them.
 */
namespace RalnoVan.Throughput.Enums
{
    internal enum UploadTestStates
    {
        WaitForTestPrepare = 0,
        WaitForTestStart = 1,
        WaitForTestMessage = 2,
        WaitForTestFinalize = 3,
        TestFinished = 4
    }
}
