/*
 * Declares an empty internal class with no members or behavior.
 */
using System.Windows.Forms;
using    Microsoft.Win32;

namespace RalnoVan.WiSpy
{
    class FileLogger
    {
    }
}
