using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using Xunit;

namespace RalnoVan.Tests.Infrastructure
{
	/// <summary>
	/// The band toggle command as the channels page builds it (Infrastructure.DelegateCommand&lt;ChannelBand&gt;
	/// with a predicate): the predicate gates the band, the action gets it, and a parameter of another
	/// type is refused.
	/// </summary>
	public class DelegateCommandTests
	{
		[Fact]
		public void BandToggleRunsOnlyForBandsThePredicateAllows()
		{
			var toggled = new List<ChannelBand>();
			var command = new RalnoVan.Infrastructure.DelegateCommand<ChannelBand>(toggled.Add, band => band != ChannelBand.SixGHz);
			int changes = 0;
			command.CanExecuteChanged += (s, e) => changes++;

			Assert.True(command.CanExecute(ChannelBand.FiveGHz));
			Assert.False(command.CanExecute(ChannelBand.SixGHz));
			command.Execute(ChannelBand.FiveGHz);
			command.RaiseCanExecuteChanged();

			Assert.Equal(ChannelBand.FiveGHz, Assert.Single(toggled));
			Assert.Equal(1, changes);
			Assert.Throws<InvalidCastException>(() => command.Execute("5 GHz"));
		}

		[Fact]
		public void PlainCommandWithoutPredicateCanAlwaysRun()
		{
			int runs = 0;
			var command = new RalnoVan.Infrastructure.ViewModels.Commands.DelegateCommand(() => runs++);

			Assert.True(command.CanExecute(null));
			command.Execute(null);
			Assert.Equal(1, runs);
			Assert.Throws<ArgumentNullException>(() => new RalnoVan.Infrastructure.DelegateCommand(null));
		}
	}
}
