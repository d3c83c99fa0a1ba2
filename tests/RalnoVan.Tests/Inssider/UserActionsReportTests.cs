using System;
using RalnoVan.Inssider.Models;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The user-actions report's JSON: what ToJson writes, FromJson reads back with the same settings.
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
	}
}
