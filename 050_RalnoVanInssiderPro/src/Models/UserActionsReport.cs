/*
 * Request body for an action post: the list of actions, serialized under the key actions.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Properties;
using Newtonsoft.Json;

namespace RalnoVan.InssiderPro.Models
{
	public class UserActionsReport
	{
		[JsonProperty("actions")]
		[NotNull]
		public List<UserAction> ItsUserActions { get; set; }
	}
}
