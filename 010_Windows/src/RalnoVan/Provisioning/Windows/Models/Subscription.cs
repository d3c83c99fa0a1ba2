/*
 * Pairs a product name with its Expiration, both filled by Json.NET from the product and
 * expiration keys. A missing expiration key leaves ItsExpiration null, so callers must check it
 * before reading the date.
 */
using System;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;

namespace RalnoVan.Provisioning.Windows.Models {
    public class Subscription {

        private String itsProduct;
        private Expiration itsExpiration;

        /// <summary>
        /// The Name of the product that this subscription belongs to
        /// </summary>
        [CanBeNull]
        [JsonProperty("product")]
        public String ItsProduct {
            get { return this.itsProduct; }
            set {
                if (this.itsProduct != value) {
                    this.itsProduct = value;
                }
            }
        }

        [CanBeNull]
        [JsonProperty("expiration")]
        public Expiration ItsExpiration {
            get { return this.itsExpiration; }
            set
            {   
                // Compares object references, so assigning a different Expiration with identical
                // contents still replaces the field.
                if (this.itsExpiration != value)
                {
                    this.itsExpiration = value;
                }
            }
        }

    }
}
