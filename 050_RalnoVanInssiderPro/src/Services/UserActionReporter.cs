using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.InssiderPro.Interfaces;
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
		/// Where a user's actions are reported, under the program's api base url (its settings): {0} is the
		/// user's email.
		/// </summary>
		private const string UserActionsPath = "users/{0}/actions";

		/// <summary>
		/// Posting goes through this requester, which supplies authentication and proxy handling.
		/// </summary>
		private readonly IWebRequester _itsWebRequester;
		private readonly Provisioning.Models.User _itsUser;
		private readonly string _itsUserEmail;

		/// <summary>
		/// The main screen's composer imports the reporter, so it is made once the user is let in: it reports
		/// that the user has logged in.
		/// </summary>
		[ImportingConstructor]
		public UserActionReporter(IWebRequester webRequester, Provisioning.Models.User user)
		{
			_itsWebRequester = webRequester;
			_itsUser = user;
			_itsUserEmail = user.ItsEmail;
			_ = ReportUserActionAsync("logged_in");
		}

		/// <summary>
		/// Posts one action of the signed-in user for this product (its client id). A guest, who has no email,
		/// reports nothing; a refused or failed post is only logged.
		/// </summary>
		public async Task ReportUserActionAsync([NotNull] string action)
		{
			if (_itsUser.ItsGuestFlag || string.IsNullOrEmpty(_itsUserEmail))
				return;

			var report = new UserActionsReport
			{
				ItsUserActions = new List<UserAction>
				{
					new UserAction { ItsAction = action, ItsProduct = Properties.Settings.Default.ClientId, ItsDate = DateTime.UtcNow }
				}
			};
			string url = Properties.Settings.Default.ApiBaseUrl + string.Format(UserActionsPath, Uri.EscapeDataString(_itsUserEmail));

			try
			{
				var response = await _itsWebRequester.SendPostRequestAsync(url, JsonConvert.SerializeObject(report, UserActionsConverter.Settings)).ConfigureAwait(false);
				if (!response.IsSuccessful)
				{
					GlobalLogger.Log.WarnFormat("User action '{0}' not reported: {1} {2}", action, (int)response.StatusCode, response.ErrorMessage);
				}
			}
			catch (Exception ex)
			{
				GlobalLogger.Log.Warn("User action '" + action + "' not reported", ex);
			}
		}
	}
}
