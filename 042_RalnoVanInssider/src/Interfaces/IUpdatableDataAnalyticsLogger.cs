using RalnoVan.Infrastructure.Interfaces;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Interfaces
{
    /// <summary>
    /// Represents a class that logs updatable analytic information to the server and allows updates to data to be pushed.
    /// </summary>
    public interface IUpdatableDataAnalyticsLogger : IAnalyticsLogger
    {
        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <param name="updateableDataProcessorId">The id of the updatable data process to update.</param>
        /// <param name="key">The key of what piece of data is being updated.</param>
        /// <param name="value">The new value to update with.</param>
        void UpdateData(int updateableDataProcessorId, string key, object value);
        /// <summary>
        /// Initializes the updatable data processor to push to the sever.
        /// </summary>
        /// <param name="updateableDataProcessorId">The id of the updatable data processor.</param>
        /// <param name="dataPairs">The data pairs that should be initialized.</param>
        /// <param name="tags">The data tags that should be set.</param>
        void InitializeUpdatableDataProcessor(int updateableDataProcessorId, Dictionary<string, object> dataPairs, string[] tags);
    }
}
