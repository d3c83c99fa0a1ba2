/*
 * Test-selection flags that combine by bitwise OR, so both tests give 6.
 */
using System;

namespace RalnoVan.Throughput.Enums
{
    [Flags]
    public enum NetworkDiagnosticTestTypes
    {
        UploadTest = 0x0002,   /*1<<1 */
        DownloadTest = 0x0004  /*1<<2 */
    }
}
