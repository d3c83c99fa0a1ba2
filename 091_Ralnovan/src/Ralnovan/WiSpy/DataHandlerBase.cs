using Ralnovan.Core.IO;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Implements the <see cref="IDataHandler"/> providing a basic
    /// data handler implementation. It is the base for other data handlers.
    /// </summary>
    public abstract class DataHandlerBase : IDataHandler
    {
        private Device _device;

        /// <summary>
        /// File being used to save raw Chanalyzer data.
        /// </summary>
        public abstract IFile DataFile
        {
            get;
        }

        /// <summary>
        /// Determine if this data handler is saving a file.
        /// </summary>
        public abstract bool HasFile
        {
            get;
        }

        /// <summary>
        /// Starts the data handler.
        /// </summary>
        /// <remarks>
        /// If there is a file associated with this data handler, and it is open 
        /// a new file is not created.</remarks>
        public abstract void Start();

        /// <summary>
        /// Stop the data handler and close the file.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// Initializes a new instance of the base <see cref="DataHandlerBase"/> object.
        /// </summary>
        /// <param name="device">The device associated with this data handler.</param>
        public DataHandlerBase(Device device)
        {
            _device = device;
        }

        /// <summary>
        /// Device associate with this data handler.
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }

    }
}
