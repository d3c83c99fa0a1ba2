/*
 * Creates an object with no fields or behaviour; its constructor does nothing.
 */
namespace Ralnovan.WiSpy
{
    internal class FileLogger
    {
        public FileLogger()
        {
           
        }  
    }
}
