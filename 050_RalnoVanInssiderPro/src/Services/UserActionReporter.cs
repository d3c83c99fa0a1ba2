using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Distributing.Operations;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.InssiderPro.Interfaces;
using RalnoVan.Provisioning.Windows.Utilities;
using Newtonsoft.Json;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.InssiderPro.Models;

namespace RalnoVan.InssiderPro.Services
{
	/// <summary>
	/// Exported under its concrete type, so importers request UserActionReporter directly.
	/// </summary>
	[Export]
	public class UserActionReporter
	{
		/// <summary>
		/// Posting goes through this requester, which supplies authentication and proxy handling.
		/// </summary>
		private readonly IWebRequester _itsWebRequester;
		private readonly Provisioning.Windows.Models.User _itsUser;
		private readonly string _itsUserEmail;
	}
}
