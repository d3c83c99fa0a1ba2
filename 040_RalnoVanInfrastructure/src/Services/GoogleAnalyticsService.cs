/*
 * Appends campaign tracking parameters to a URI, using a fixed source, a shared settable medium,
 * and the caller's value as the campaign.
 */
#region

using System;

#endregion

namespace RalnoVan.Infrastructure.Services
{
    public static class GoogleAnalyticsService
    {
        private const string TrackingSource = "Software";
        /// <summary>
        /// Shared by all calls in the process; while unset, string.Format renders it as an empty
        /// utm_medium value.
        /// </summary>
        private static string _medium;

        public static string ItsMedium
        {
            get => _medium;
            set => _medium = value;
        }

        public static string AddTrackingMetadata(
            string
                uri,
            string
                source)
        {
            var trackingQuery = string.Empty;
            var builder = new UriBuilder(uri);
            trackingQuery = string.Format("utm_source={0}&utm_medium={1}&utm_campaign={2}", TrackingSource, ItsMedium, source);
            // Query includes its leading '?', so a length above 1 means existing content: "?a=1"
            // becomes "a=1&utm_source=…". An empty or bare "?" query is replaced by the tracking
            // query alone.
            if (builder.Query.Length > 1)
            {
                builder.Query = builder.Query.Substring(1) + "&" + trackingQuery;
            }
            else
            {
                builder.Query = trackingQuery;
            }

            return builder.Uri.ToString();
        }
    }
}
