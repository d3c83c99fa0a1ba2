using System.Collections.Generic;
using RalnoVan.Inssider.Windows.Models;
using Xunit;

namespace RalnoVan.Tests.Infrastructure
{
	public class NotificationObjectTests
	{
		[Fact]
		public void ExpressionFormRaisesThePropertysName()
		{
			var button = new ChannelsSelectionViewButtonModel("2.4 GHz");
			var raised = new List<string>();
			button.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

			button.ItsSelectedFlag = true;
			button.ItsChannelsButtonString = "5 GHz";
			button.ItsChannels = new List<uint> { 36 };

			// The channel list does not notify.
			Assert.Equal(new[] { "ItsSelectedFlag", "ItsChannelsButtonString" }, raised);
		}
	}
}
