using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Core.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Monolith
{
	/// <summary>
	/// The Monolith preferences window saves its thresholds through the IThresholdDataService it imports
	/// (042 ThresholdDataService, composed by MEF as the program does). PreferencesWindowViewModel itself is
	/// WPF-bound (DelegateCommand&lt;Window&gt;): Mono cannot load it.
	/// </summary>
	public class PreferencesTests
	{
		private static IThresholdDataService Compose(IAppSettingsAccessor settings, IEventAggregator events)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(ThresholdDataService)));
			var batch = new CompositionBatch();
			batch.AddExportedValue<IEventAggregator>(events);
			batch.AddExportedValue<IAppSettingsAccessor>(settings);
			container.Compose(batch);
			return container.GetExportedValue<IThresholdDataService>();
		}

		private static MemorySettings Saved(string primary, string secondary, string channel, string nonEssid, string retry)
		{
			return new MemorySettings
			{
				["primarySignalThreshold"] = primary,
				["secondarySignalThreshold"] = secondary,
				["channelAirtimeThreshold"] = channel,
				["nonEssidAirtimeThreshold"] = nonEssid,
				["retryThreshold"] = retry,
			};
		}

		[Fact]
		public void SavedThresholdsAreWrittenToTheSettingsAndReadBackByTheNextStart()
		{
			var settings = Saved("-67", "-70", "20", "20", "30");
			var events = new EventAggregator();
			var published = new List<int>();
			events.GetEvent<PrimarySignalThresholdChangedEvent>().Subscribe(published.Add);
			var thresholds = Compose(settings, events);
			Assert.Equal(-67, thresholds.ItsPrimarySignalThreshold);

			thresholds.SyncData("-60", "-75", "40", "35", "10");

			Assert.Equal(new[] { -60 }, published);
			Assert.Equal("-75", settings["secondarySignalThreshold"]);
			var next = Compose(settings, new EventAggregator());
			Assert.Equal(new[] { -60, -75, 40, 35, 10 }, new[] { next.ItsPrimarySignalThreshold, next.ItsSecondarySignalThreshold,
				next.ItsChannelAirtimeThreshold, next.ItsNonEssidAirtimeThreshold, next.ItsRetryThreshold });
		}

		/// <summary>
		/// The Monolith's own settings accessor (069's, built in the program over its 025 settings, as its container makes
		/// it) keeps the thresholds the preferences save, Tools > LAN Discovery's flag, which can be turned off again, and
		/// the channels selection as the channels panel writes it and the packet scanner reads it.
		/// </summary>
		[Fact]
		public void TheProgramsOwnAccessorKeepsTheThresholdsTheLanDiscoveryFlagAndTheSelectedChannels()
		{
			var keys = new[] { "primarySignalThreshold", "secondarySignalThreshold", "channelAirtimeThreshold", "nonEssidAirtimeThreshold", "retryThreshold", "lanDiscoveryFlag", "currentSelectedChannels" };
			var kept = keys.Select(key => ProgramAccessor().ReadDefaultSetting<object>(key)).ToArray();
			try
			{
				Compose(ProgramAccessor(), new EventAggregator()).SyncData("-60", "-75", "40", "35", "10");
				ProgramAccessor().WriteDefaultSetting("lanDiscoveryFlag", true);
				Assert.True(ProgramAccessor().ReadDefaultSetting<bool>("lanDiscoveryFlag"));
				ProgramAccessor().WriteDefaultSetting("lanDiscoveryFlag", false);
				ProgramAccessor().WriteDefaultSetting("currentSelectedChannels", new List<string> { "1", "6", "36" });

				var next = Compose(ProgramAccessor(), new EventAggregator());
				Assert.Equal(new[] { -60, -75, 40, 35, 10 }, new[] { next.ItsPrimarySignalThreshold, next.ItsSecondarySignalThreshold,
					next.ItsChannelAirtimeThreshold, next.ItsNonEssidAirtimeThreshold, next.ItsRetryThreshold });
				Assert.False(ProgramAccessor().ReadDefaultSetting<bool>("lanDiscoveryFlag"));
				Assert.Equal(new[] { "1", "6", "36" }, ProgramAccessor().ReadDefaultSetting<List<string>>("currentSelectedChannels"));
			}
			finally
			{
				var accessor = ProgramAccessor();
				for (int i = 0; i < keys.Length; i++)
					accessor.WriteDefaultSetting(keys[i], kept[i]);
			}
		}

		private static IAppSettingsAccessor ProgramAccessor()
		{
			var accessor = typeof(RalnoVan.Monolith.Windows.MonolithAppInfo).Assembly.GetType("RalnoVan.Resources.SettingsAccessor", true);
			return new CompositionContainer(new TypeCatalog(accessor)).GetExportedValue<IAppSettingsAccessor>();
		}

		[Theory]
		[InlineData("0", true)]
		[InlineData("-20", true)]
		[InlineData("-100", true)]
		[InlineData("-19", false)]
		[InlineData("-101", false)]
		[InlineData("5", false)]
		[InlineData("strong", false)]
		public void ASignalThresholdIsZeroOrFromMinus100ToMinus20(string value, bool valid)
		{
			Assert.Equal(valid, Compose(Saved("-67", "-70", "20", "20", "30"), new EventAggregator()).IsValidSignalStrength(value));
		}

		[Theory]
		[InlineData("0", true)]
		[InlineData("100", true)]
		[InlineData("101", false)]
		[InlineData("-1", false)]
		[InlineData("", false)]
		public void APercentageThresholdIsFrom0To100(string value, bool valid)
		{
			Assert.Equal(valid, Compose(Saved("-67", "-70", "20", "20", "30"), new EventAggregator()).IsValidPercentage(value));
		}

		[Fact]
		public void AnUnparsablePrimaryValueIsRefusedBeforeAnythingIsWritten()
		{
			var settings = Saved("-67", "-70", "20", "20", "30");
			var thresholds = Compose(settings, new EventAggregator());

			Assert.Throws<FormatException>(() => thresholds.SyncData("weak", "-75", "40", "35", "10"));
			Assert.Equal("-67", settings["primarySignalThreshold"]);
			Assert.Equal("-70", settings["secondarySignalThreshold"]);
		}

		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				return TryGetValue(key, out var value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				this[key] = value;
			}
		}
	}
}
