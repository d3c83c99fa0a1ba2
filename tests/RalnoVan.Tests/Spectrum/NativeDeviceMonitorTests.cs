using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Monolith.Windows;
using RalnoVan.Tests.Programs;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.WiSpy.Interfaces;
using Xunit;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The Monolith's store on this machine's own hidapi and libusb (RalnoVan.dll.config maps the names the code
	/// imports to Debian's libraries). In the hidapi bus collection, whose tests put the native libraries back, so
	/// no stand-in is in place here.
	/// </summary>
	[Collection("hidapi bus")]
	public class NativeDeviceMonitorTests
	{
		/// <summary>
		/// Opened as the module opens it, with no analyzer attached: the Wi-Spy and WiPry monitors poll the native
		/// libraries without ending the process, and no device is announced.
		/// </summary>
		[Fact]
		public void TheMonolithsStorePollsTheNativeLibrariesAndAnnouncesNothing()
		{
			using (var program = new CompositionContainer(ProgramStart.Catalog(typeof(MonolithAppInfo).Assembly)))
			{
				var events = new EventAggregator();
				program.ComposeExportedValue<IEventAggregator>(events);
				program.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
				var added = new List<ISweepDevice>();
				events.GetEvent<SweepDeviceAddedEvent>().Subscribe(added.Add);
				var store = program.GetExportedValue<ISweepDeviceStore>();

				store.Open();
				Thread.Sleep(2000); // about eight passes of each monitor

				Assert.Empty(added);
				store.Close();
			}
		}
	}
}
