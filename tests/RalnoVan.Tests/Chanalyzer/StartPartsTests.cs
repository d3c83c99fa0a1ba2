using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Chanalyzer.Infrastructure;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.View;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The parts of the Chanalyzer start that compile now, joined as the bootstrapper joins them: the
	/// opt-in synchronizer comes from the MEF catalog of IChanalyzerBootstrapper's assembly, with the
	/// event aggregator and a settings accessor composed in.
	/// </summary>
	public class StartPartsTests
	{
		private sealed class MemorySettings : IAppSettingsAccessor
		{
			public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

			public T ReadDefaultSetting<T>(string key)
			{
				object value;
				return Values.TryGetValue(key, out value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				Values[key] = value;
			}
		}

		private static OptInStateSynchronizer Compose(MemorySettings settings)
		{
			// A TypeCatalog: an AssemblyCatalog over the library cannot be read under Mono (its WPF types do not load).
			var container = new CompositionContainer(new TypeCatalog(typeof(OptInStateSynchronizer)));
			container.ComposeExportedValue<IEventAggregator>(new StickyEventAggregator());
			container.ComposeExportedValue<IAppSettingsAccessor>(settings);
			return container.GetExportedValue<OptInStateSynchronizer>();
		}

		[Fact]
		public void OptInChoiceInTheSettingsFileWinsAndIsStored()
		{
			var settings = new MemorySettings();
			settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY] = false;
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-optin.xml");
			File.WriteAllText(file, "<OptIn>true</OptIn>");
			try
			{
				OptInStateSynchronizer synchronizer = Compose(settings);
				synchronizer.Synchronize(file);

				Assert.True(synchronizer.ItsOptInFlag);
				Assert.Equal(true, settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void MissingOrUnreadableSettingsFileKeepsTheStoredChoice()
		{
			var settings = new MemorySettings();
			settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY] = true;
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-optin.xml");
			OptInStateSynchronizer synchronizer = Compose(settings);

			synchronizer.Synchronize(file);
			Assert.True(synchronizer.ItsOptInFlag);

			File.WriteAllText(file, "not xml");
			try
			{
				synchronizer.Synchronize(file);
				Assert.True(synchronizer.ItsOptInFlag);
				Assert.Equal(true, settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void StickyPayloadWaitsForALateReaderUntilRemovedWhileEventsStillDeliver()
		{
			IStickyEventAggregator aggregator = new StickyEventAggregator();
			var states = new List<PlayerState>();
			aggregator.GetEvent<PlayerStateChangedEvent>().Subscribe(args => states.Add(args.ItsPlayerState), ThreadOption.PublisherThread, true);

			aggregator.PublishSticky<IList<string>>(new List<string> { "device-1" });
			aggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Paused));

			Assert.Equal(new[] { "device-1" }, aggregator.GetStickyEvent<IList<string>>());
			Assert.Equal(PlayerState.Paused, Assert.Single(states));
			aggregator.RemoveSticky<IList<string>>();
			Assert.Null(aggregator.GetStickyEvent<IList<string>>());
		}
	}
}
