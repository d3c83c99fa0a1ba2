using System;
using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// Required features of objects that travel in the dataModel's pipeline.
    /// </summary>
    public interface IDataElement : ITimedData, ICloneable
    {
        /// <summary>
        /// the database Id of this data element
        /// </summary>
        int? ItsKey { get; }
    }
}
