namespace Chanalyzer.Helpers
{
    using System;
    using System.Linq;

    using RalnoVan.Infrastructure.Helpers;
    using RalnoVan.Model;
    using RalnoVan.Model.Interface;
    using RalnoVan.SweepDeviceBase.Models;

    public static class DataModelExtensions
    {
        /// <summary>
        /// Determine the capture type, based on the included feature manifest.
        /// </summary>
        /// <param name="dataModel">The data model to test.</param>
        /// <param name="filename">The path to the feature manifest.</param>
        public static DataModelType GetDataModelTypeFromFeatureManifest(
            this IDataModel dataModel,
            string filename)
        {
            // The manifest is read from the file path given; a null result means nothing could be
            // read.
            var attributes =
                dataModel.GetCaptureAttributesFromFeatureManifest(filename);

            if (attributes == null)
            {
                return DataModelType.Unset;
            }

            // Only an attribute value of exactly "x2" marks the capture as X2; anything else stays
            // Unset.
            if (attributes.Values.Contains("x2"))
            {
                return DataModelType.X2;
            }

            return DataModelType.Unset;
        }

        /// <summary>
        /// Gets the longest session in the data model.
        /// </summary>
        /// <param name="dataModel">The data model to test.</param>
        /// <returns><see cref="TimeSpan.MinValue"/> if the datamodel is not a
        /// <c>SweepDeviceDataModel</c> instance,
        /// <c>dataModel.Sessions.IsNullOrEmpty()</c>, or no TimeSpans
        /// are able to be calculated. Otherwise, the longest session TimeSpan.
        /// </returns>
        public static TimeSpan GetLongestSessionTimeSpan(
            this IDataModel dataModel)
        {
            // Models of any other type have no sessions here and give MinValue.
            SweepDeviceDataModel data = dataModel as SweepDeviceDataModel;
            if (data == null || data.Sessions.IsNullOrEmpty())
            {
                return TimeSpan.MinValue;
            }

            // Each session gives one span, so the list is empty only when there are no sessions,
            // which the check above already rules out.
            var timespans = data.Sessions.Select(session =>
                data.GetSessionTimeSpan(session)).ToList();
            if (timespans.IsNullOrEmpty())
            {
                return TimeSpan.MinValue;
            }

            // With sessions of 2 and 5 minutes this returns 5 minutes.
            return timespans.Max();
        }
    }
}
