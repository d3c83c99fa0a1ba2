using System.Collections.Generic;
using System.IO;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The user's access point aliases: kept by radio, saved to and read back from their CSV file,
	/// and handed out when the data source is not a played-back recording.
	/// </summary>
	public class AccessPointAliasTests
	{
		static Dictionary<ulong, string> Published(EventAggregator ea, DataModelType source)
		{
			Dictionary<ulong, string> seen = null;
			ea.GetEvent<NewAliasCollectionEvent>().Subscribe(a => seen = a.ItsAliasCollection, ThreadOption.PublisherThread, true);
			ea.GetEvent<PlaybackDataSourceChangedEvent>().Publish(source);
			return seen;
		}

		[Fact]
		public void AliasesSurviveTheirFileAndAreHandedOutForLiveData()
		{
			ulong radio = new MacAddress("00:11:22:33:44:50").ItsUlongRadioValue;
			string file = Path.GetTempFileName();
			try
			{
				var saving = new AccessPointAliasProvider(new EventAggregator());
				Assert.True(saving.ModifyAlias(radio, "Lab, \"north\" wing"));
				using (var writer = new CsvFileWriter(file))
					saving.SaveApAliases(writer);

				var ea = new EventAggregator();
				var loading = new AccessPointAliasProvider(ea);
				using (var reader = new CsvFileReader(file))
					loading.LoadApAliases(reader);

				var aliases = Published(ea, DataModelType.Wifi);
				Assert.Equal("Lab, \"north\" wing", aliases[radio]);
				Assert.Single(aliases);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ABlankAliasRemovesTheRadioAndPlaybackGetsNoAliases()
		{
			ulong radio = new MacAddress("00:11:22:33:44:60").ItsUlongRadioValue;
			string empty = Path.GetTempFileName();
			try
			{
				var ea = new EventAggregator();
				var provider = new AccessPointAliasProvider(ea);
				using (var reader = new CsvFileReader(empty))
					provider.LoadApAliases(reader);
				Assert.True(provider.ModifyAlias(radio, "Office"));
				Assert.False(provider.ModifyAlias(radio, "Office"));

				Assert.Null(Published(ea, DataModelType.Playback));

				Assert.True(provider.ModifyAlias(radio, "  "));
				Assert.Empty(Published(ea, DataModelType.Wifi));
			}
			finally
			{
				File.Delete(empty);
			}
		}
	}
}
