using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using Xunit;

namespace RalnoVan.Tests.Monolith
{
	/// <summary>
	/// The Monolith's post-recording prompt (025 SaveCaptureViewModel): what of its discard and move
	/// paths runs without WPF.
	/// </summary>
	public class SaveCaptureTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "savecap-" + Guid.NewGuid().ToString("N"));

		public SaveCaptureTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		private CompositionContainer Compose(MemorySettings settings)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(RecentCaptureFileProvider)));
			var batch = new CompositionBatch();
			batch.AddExportedValue<IEventAggregator>(new EventAggregator());
			batch.AddExportedValue<IAppSettingsAccessor>(settings);
			batch.AddExportedValue<IZipFileHandlerService>(new NoZip());
			container.Compose(batch);
			return container;
		}

		// SaveCaptureViewModel itself cannot be loaded under Mono: its command fields are
		// DelegateCommand<System.Windows.Window> (TypeLoadException for PresentationFramework), so its
		// DeleteCurrentFile/move paths are followed through the code only. These tests run the recent-capture
		// provider the view model hands each deleted or moved path to, composed by MEF as the program does.

		[Fact]
		public void ADiscardedCaptureLeavesTheRecentFilesWhenItsPathIsHandedBack()
		{
			var settings = new MemorySettings { ["defaultCaptureDirectory"] = folder };
			var recent = Compose(settings).GetExportedValue<IRecentCaptureFileProvider>();
			string capture = Path.Combine(folder, "capture.pcapng");
			File.WriteAllText(capture, "frames");
			recent.UpdateRecentFilesCollection(capture);
			Assert.Equal(capture, recent.ItsRecentFilesCollection.Single().FilePath);

			// What DeleteCurrentFile does with the capture-folder setting and the file name.
			File.Delete(Path.Combine(settings.ReadDefaultSetting<string>("defaultCaptureDirectory"), "capture.pcapng"));
			recent.UpdateRecentFilesCollection(capture);

			Assert.Empty(recent.ItsRecentFilesCollection);
			Assert.Empty(settings.Values.OfType<List<string>>().Single());
		}

		[Fact]
		public void AMovedCaptureKeepsOnlyItsNewPathAndTheListHoldsSixAtMost()
		{
			var recent = Compose(new MemorySettings()).GetExportedValue<IRecentCaptureFileProvider>();
			for (int i = 0; i < 7; i++)
			{
				string path = Path.Combine(folder, "c" + i + ".pcapng");
				File.WriteAllText(path, "frames");
				recent.UpdateRecentFilesCollection(path);
			}
			string moved = Path.Combine(folder, "saved.pcapng");
			File.Move(Path.Combine(folder, "c6.pcapng"), moved);
			// SaveCaptureFile hands over the old path, then the new one.
			recent.UpdateRecentFilesCollection(Path.Combine(folder, "c6.pcapng"));
			recent.UpdateRecentFilesCollection(moved);

			var paths = recent.ItsRecentFilesCollection.Select(f => f.FilePath).ToList();
			Assert.Equal(6, paths.Count);
			Assert.Equal(moved, paths[0]);
			Assert.DoesNotContain(Path.Combine(folder, "c6.pcapng"), paths);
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

		private sealed class NoZip : IZipFileHandlerService
		{
			public void ParseFileWithExtensionTonic(string tonicFilePath)
			{
			}

			public void CompressFolderToTonic(string currentFolderPath, string compressionFileName)
			{
			}
		}
	}
}
