/*
 * JSON models for a report made of a list of user actions. Each action records a product, an
 * action name and a UTC timestamp taken when it is created, and can carry optional network info.
 * Both the static FromJson and the ToJson extension call Json.NET with the shared
 * Converter.Settings, so reading and writing use the same configuration.
 */
using System;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Models
{
    public class UserActionsReport
    {
        [JsonProperty("actions")]
        [RalnoVan.Infrastructure.Properties.NotNullAttribute]
        public System.Collections.Generic.List<UserAction> ItsUserActions { get; set; }

        public UserActionsReport()
        {
            // The list is created here, so a newly built report holds an empty list rather than
            // null before any actions are added.
            ItsUserActions = new System.Collections.Generic.List<UserAction>();
        }

        public static UserActionsReport FromJson(string json) => JsonConvert.DeserializeObject<UserActionsReport>(json, RalnoVan.Inssider.Models.Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this UserActionsReport self) => JsonConvert.SerializeObject(self, RalnoVan.Inssider.Models.Converter.Settings);
    }

    public class UserAction
    {
        private string _action;
        private string _product;
        private DateTime _date;
        private NetworkInfo _networkInfo;

        [JsonProperty("action")]
        public string ItsAction
        {
            get { return _action; }
            set { _action = value; }
        }

        [JsonProperty("product")]
        public string ItsProduct
        {
            get { return _product; }
            set { _product = value; }
        }

        [JsonProperty("date")]
        public DateTime ItsDate
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// This is left out of the JSON entirely while null, and null is what the constructor sets.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public NetworkInfo ItsNetworkInfo
        {
            get { return _networkInfo; }
            set { _networkInfo = value; }
        }

        /// <summary>
        /// The action defaults to logged_in, and the date is taken from DateTime.UtcNow at
        /// construction, not when the action is serialized.
        /// </summary>
        public UserAction(string product, string action = "logged_in")
        {
            ItsProduct = product;
            ItsAction = action;
            ItsDate = DateTime.UtcNow;
            ItsNetworkInfo = null;
        }
    }
}
