using RalnoVan.Core.IO;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Common base for handlers that consume one device's data and may expose a file for it.
    /// </summary>
    public abstract class DataHandlerBase : Ralnovan.WiSpy.IDataHandler
    {
        private Device _device;

        public abstract IFile DataFile { get; }
        public abstract bool HasFile { get; }

        public abstract void Start();
        public abstract void Stop();

        public DataHandlerBase(Device device)
        {
            _device = device;
        }

        public Device Device
        {
            get { return _device; }
        }
    }
}
