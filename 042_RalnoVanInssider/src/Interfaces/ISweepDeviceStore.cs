namespace RalnoVan.Inssider.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// A lightweight data store interface
    /// </summary>
    public interface ISweepDeviceStore
    {
        /// <summary>
        /// Open the data store providing any necessary config
        /// </summary>
        /// <param name="config">An object of key values to be interpreted in the implementing class</param>
        void Open(Dictionary<string, object> config = null);
        
        /// <summary>
        /// Close the data store
        /// </summary>
        void Close();
    }
}
