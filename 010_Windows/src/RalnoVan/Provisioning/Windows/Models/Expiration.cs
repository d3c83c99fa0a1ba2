/*
 * Holds the expiry details that Json.NET reads from an object with date, timezone_type and
 * timezone keys. Each setter only stores its value and has no other effect.
 */
using System;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;

namespace RalnoVan.Provisioning.Windows.Models {
    public class Expiration {

        private DateTime itsDateTime;
        private Int64 itsTimezoneType;
        private string itsTimezone;
        
        /// <summary>
        /// The date the subscription expires
        /// </summary>
        [CanBeNull]
        [JsonProperty("date")]
        public DateTime ItsDateTime {
            get { return this.itsDateTime; }
            set
            {   
                // The inequality check only skips assigning an identical value. No notification or
                // other side effect follows in either case.
                if (this.itsDateTime != value)
                {
                    this.itsDateTime = value;
                }
            }
        }

        /// <summary>
        /// Raw number from the timezone_type key, stored as a 64-bit integer and not interpreted in
        /// this class.
        /// </summary>
        [JsonProperty("timezone_type")]
        public Int64 ItsTimezoneType
        {
            get { return this.itsTimezoneType; }
            set
            {
                if (this.itsTimezoneType != value)
                {
                    this.itsTimezoneType = value;
                }
            }
        }

        /// <summary>
        /// Stays null when the JSON omits the key, because nothing here sets a default.
        /// </summary>
        [CanBeNull]
        [JsonProperty("timezone")]
        public string ItsTimezone
        {
            get { return this.itsTimezone; }
            set
            {   
                if (this.itsTimezone != value)
                {
                    this.itsTimezone = value;
                }
            }
        }
    }
}
