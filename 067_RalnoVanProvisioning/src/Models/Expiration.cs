/*
 * Carries an expiry value that Newtonsoft.Json fills from an object with date, timezone_type and
 * timezone keys.
 */
using System;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;

namespace RalnoVan.Provisioning.Models
{
    public class Expiration
    {
        [CanBeNull]
        [JsonProperty("date")]
        public DateTime ItsDateTime { get; set; }

        /// <summary>
        /// Stored as a raw number; nothing here interprets it.
        /// </summary>
        [JsonProperty("timezone_type")]
        public long ItsTimezoneType { get; set; }

        [CanBeNull]
        [JsonProperty("timezone")]
        public string ItsTimezone { get; set; }
    }
}
