using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.IO.Compression;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Model.Interface;
using RalnoVan.Inssider.Services;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.Common.Resources;
using RalnoVan.Tests.Spectrum;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// .tonic open: the MEF-composed ZipFileHandlerService unpacks the archive's .wsx and .gps and asks for
	/// them to be parsed through CaptureFileParseRequestEvent.
	/// </summary>
	[Collection(RecordingFolder.Collection)]
	public sealed class TonicFileTests : IDisposable
	{
		private readonly RecordingFolder _recordingFolder = new RecordingFolder();
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "tonic-" + Guid.NewGuid().ToString("N"));

		public TonicFileTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
			_recordingFolder.Dispose();
		}

		[Fact]
		public void ATonicArchiveIsUnpackedAndItsCaptureAndLocationFilesAreRequestedForParsing()
		{
			var tonic = Path.Combine(_folder, "survey.tonic");
			using (var archive = ZipFile.Open(tonic, ZipArchiveMode.Create))
			{
				using (var writer = new StreamWriter(archive.CreateEntry("survey.wsx").Open()))
					writer.Write("spectrum");
				using (var writer = new StreamWriter(archive.CreateEntry("survey.gps").Open()))
					writer.Write("location");
			}

			var aggregator = new EventAggregator();
			CaptureFileParseRequestEventArgs request = null;
			string spectrum = null;
			aggregator.GetEvent<CaptureFileParseRequestEvent>().Subscribe(args =>
			{
				request = args;
				spectrum = File.ReadAllText(args.SpectrumCapturePath);
			});

			using (var container = new CompositionContainer(new TypeCatalog(typeof(ZipFileHandlerService), typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore))))
			{
				container.ComposeExportedValue<IEventAggregator>(aggregator);
				container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
				container.GetExportedValue<IZipFileHandlerService>().ParseFileWithExtensionTonic(tonic);
			}

			var extracted = CaptureMagicStrings.CaptureFilePath.TemporaryExtractedFilePath;
			Assert.NotNull(request);
			Assert.True(request.IsTonicFile);
			Assert.Equal(tonic, request.TonicFilePath);
			Assert.Equal(Path.Combine(extracted, "survey.wsx"), request.SpectrumCapturePath);
			Assert.Equal(Path.Combine(extracted, "survey.gps"), request.Dot11CapturePath);
			Assert.Equal("spectrum", spectrum);
		}

		[Fact]
		public void AnEmptyOrMissingTonicFileRequestsNothing()
		{
			var empty = Path.Combine(_folder, "empty.tonic");
			File.WriteAllBytes(empty, new byte[0]);
			var aggregator = new EventAggregator();
			var requests = 0;
			aggregator.GetEvent<CaptureFileParseRequestEvent>().Subscribe(args => requests++);
			var service = new ZipFileHandlerService(aggregator, null);

			service.ParseFileWithExtensionTonic(empty);
			service.ParseFileWithExtensionTonic(Path.Combine(_folder, "missing.tonic"));

			Assert.Equal(0, requests);
		}
	}
}
