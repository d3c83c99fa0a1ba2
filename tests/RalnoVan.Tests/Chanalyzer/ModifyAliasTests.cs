using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// Editing an access point's alias: the dialog's name rule, and the controller handing the typed
	/// alias to the alias provider, which writes it to the user's alias file.
	/// </summary>
	public class ModifyAliasTests
	{
		[Theory]
		[InlineData("!", true)]
		[InlineData("#lab", true)]
		[InlineData(";", true)]
		[InlineData("a!", false)]
		[InlineData(" ", false)]
		[InlineData("\b", false)]
		[InlineData("", false)]
		public void ANameMayNotStartWithBangHashOrSemicolon(string text, bool illegal)
		{
			Assert.Equal(illegal, WifiNameRules.IsIllegalFirstChar(text));
		}

		/// <summary>
		/// The step after the dialog: ModifyAliasController publishes the alias keyed by radio (the form
		/// itself does not load under Mono: 031's colour scheme holds WPF brushes), and the provider
		/// writes it to the alias file, where a later start reads it back; a blank alias removes it.
		/// </summary>
		[Fact]
		public void APublishedAliasIsSavedToTheAliasFileAndReadAtTheNextStart()
		{
			string root = Path.Combine(Path.GetTempPath(), "alias-" + Guid.NewGuid().ToString("N"));
			string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			// The provider keeps its file in the user's local application data, which Mono finds through XDG_DATA_HOME.
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
			try
			{
				// Mono names the company from the library's attribute when the runner has no entry assembly's.
				string company = ((AssemblyCompanyAttribute)typeof(AccessPointAliasProvider).Assembly.GetCustomAttribute(typeof(AssemblyCompanyAttribute))).Company;
				string file = Path.Combine(root, company.Replace(' ', '_'), "AccessPointAliases.csv");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				ulong radio = new MacAddress("00:11:22:33:44:50").ItsUlongRadioValue;
				var ea = new EventAggregator();
				var provider = new AccessPointAliasProvider(ea);

				ea.GetEvent<AliasModifiedEvent>().Publish(new AliasModifiedEventArgs(radio, "Lab, north"));
				Assert.Equal("00:11:22:33:44:50,\"Lab, north\"", System.IO.File.ReadAllText(file).Trim());

				var nextStart = new EventAggregator();
				var reloaded = new AccessPointAliasProvider(nextStart);
				Dictionary<ulong, string> aliases = null;
				nextStart.GetEvent<NewAliasCollectionEvent>().Subscribe(a => aliases = a.ItsAliasCollection, ThreadOption.PublisherThread, true);
				nextStart.GetEvent<PlaybackDataSourceChangedEvent>().Publish(DataModelType.Wifi);
				Assert.Equal("Lab, north", aliases[radio]);

				ea.GetEvent<AliasModifiedEvent>().Publish(new AliasModifiedEventArgs(radio, ""));
				Assert.Equal("", System.IO.File.ReadAllText(file));
				GC.KeepAlive(provider);
				GC.KeepAlive(reloaded);
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
				if (Directory.Exists(root))
					Directory.Delete(root, true);
			}
		}
	}
}
