using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading.Tasks;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using RalnoVan.Inssider.Models;
using RalnoVan.InssiderPro.Interfaces;
using RalnoVan.InssiderPro.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RestSharp;
using Xunit;
using ProReport = RalnoVan.InssiderPro.Models.UserActionsReport;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The user-actions report's JSON: what ToJson writes, FromJson reads back with the same settings; and
	/// InssiderPro's report (050 UserActionReporter), which its main screen sends once the user is let in.
	/// </summary>
	public class UserActionsReportTests
	{
		[Fact]
		public void ReportRoundTripsAndLeavesOutEmptyNetworkData()
		{
			var report = new UserActionsReport();
			var action = new UserAction("product-key", "scan_started") { ItsDate = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
			report.ItsUserActions.Add(action);
			report.ItsUserActions.Add(new UserAction("product-key") { ItsNetworkInfo = new NetworkInfo { ItsSecurity = "WPA2" } });

			string json = report.ToJson();
			UserActionsReport read = UserActionsReport.FromJson(json);

			Assert.Equal(2, read.ItsUserActions.Count);
			Assert.Equal("scan_started", read.ItsUserActions[0].ItsAction);
			Assert.Equal("product-key", read.ItsUserActions[0].ItsProduct);
			Assert.Equal(action.ItsDate, read.ItsUserActions[0].ItsDate.ToUniversalTime());
			Assert.Null(read.ItsUserActions[0].ItsNetworkInfo);
			Assert.Equal("logged_in", read.ItsUserActions[1].ItsAction);
			Assert.Equal("WPA2", read.ItsUserActions[1].ItsNetworkInfo.ItsSecurity);
			Assert.Equal(1, json.Split(new[] { "\"data\"" }, StringSplitOptions.None).Length - 1);
		}

		[Fact]
		public void TheMainScreenReportsThatTheSignedInUserLoggedInAndAGuestReportsNothing()
		{
			var requests = new Requests();
			Compose(requests, new UserFactory<User>().FromToken(new JsonWebToken(new JsonWebTokenHandler().CreateToken(
				new SecurityTokenDescriptor { Claims = new Dictionary<string, object> { { "email", "ann@example.org" } } }))));

			var sent = Assert.Single(requests.Sent);
			Assert.EndsWith("/users/ann%40example.org/actions", sent.Key);
			var action = Assert.Single(JsonConvert.DeserializeObject<ProReport>(sent.Value).ItsUserActions);
			Assert.Equal("logged_in", action.ItsAction);
			Assert.Equal("InssiderPro", action.ItsProduct);

			requests = new Requests();
			Compose(requests, new User());
			Assert.Empty(requests.Sent);
		}

		private static void Compose(IWebRequester requester, User user)
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(UserActionReporter))))
			{
				container.ComposeExportedValue(requester);
				container.ComposeExportedValue(user);
				container.GetExportedValue<UserActionReporter>();
			}
		}

		/// <summary>Keeps what is posted (address and JSON) and answers at once.</summary>
		private sealed class Requests : IWebRequester
		{
			public readonly List<KeyValuePair<string, string>> Sent = new List<KeyValuePair<string, string>>();

			public Task<RestResponse> SendPostRequestAsync(string url, string jsonPayload)
			{
				Sent.Add(new KeyValuePair<string, string>(url, jsonPayload));
				return Task.FromResult(new RestResponse(new RestRequest()));
			}
		}
	}
}
