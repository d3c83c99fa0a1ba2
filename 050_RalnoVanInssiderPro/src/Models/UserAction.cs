/*
 * One user action, written by Json.NET under the keys action, product and date; the reporter
 * stamps the date in UTC.
 */
using System;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;

namespace RalnoVan.InssiderPro.Models
{
	public class UserAction
	{
		[JsonProperty("action")]
		public string ItsAction { get; set; }

		[JsonProperty("product")]
		public string ItsProduct { get; set; }

		[JsonProperty("date")]
		public DateTime ItsDate { get; set; }
	}
}
