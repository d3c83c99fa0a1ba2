using System;
using System.IO;
using System.Linq;
using RalnoVan.Core.IO;
using RalnoVan.Utils;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The binary .wsr recording: the writer puts the header and the sweeps into a data file in
	/// the file manager's folder, and reading the file back gives the same header and sweeps.
	/// </summary>
	public class WsrRecordingTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "wsr-" + Guid.NewGuid().ToString("N"));

		public WsrRecordingTests()
		{
			Directory.CreateDirectory(_folder);
			Singleton<FileManager>.Instance.DefaultPath = _folder;
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		private static DataWriter NewRecording(IFile file, ushort samples)
		{
			var writer = new DataWriter(file.CreateStream(false));
			writer.Header.Version = 3;
			writer.Header.HardwareVersion = 4;
			writer.Header.Frequency = 2400000;
			writer.Header.Resolution = 500000;
			writer.Header.Samples = samples;
			writer.Header.AmpOffset = -134000;
			writer.Header.AmpResolution = 500;
			writer.Header.MaxRssi = 255;
			writer.WriteHeader();
			return writer;
		}

		[Fact]
		public void SweepsWrittenToARecordingAreReadBackWithTheirHeaderAndTimes()
		{
			var path = Path.Combine(Singleton<FileManager>.Instance.DefaultPath, "device.wsr");
			IFile file = new DataFile(path, FileType.Multisweep);
			Singleton<FileManager>.Instance.AddFile(file);
			var first = new SweepData(new byte[] { 10, 20, 30, 40 }, 1500000000, 250);
			var second = new SweepData(new byte[] { 41, 31, 21, 11 }, 1500000001, 999);
			using (var writer = NewRecording(file, 4))
			{
				writer.WriteData(first);
				writer.WriteData(second);
			}
			Singleton<FileManager>.Instance.RemoveFile(file);

			using (var reader = new BinaryReader(file.CreateStream(true)))
			{
				Assert.Equal(3, reader.ReadUInt16());
				Assert.Equal(4, reader.ReadUInt16());
				Assert.Equal(2400000u, reader.ReadUInt32());
				Assert.Equal(500000u, reader.ReadUInt32());
				var samples = reader.ReadUInt16();
				Assert.Equal(4, samples);
				Assert.Equal(-134000, reader.ReadInt32());
				Assert.Equal(500u, reader.ReadUInt32());
				Assert.Equal(255, reader.ReadUInt16());
				Assert.Equal(0u, reader.ReadUInt32());

				foreach (var written in new[] { first, second })
				{
					int seconds = reader.ReadInt32(), milliseconds = reader.ReadInt32();
					var read = new SweepData(reader.ReadBytes(samples), seconds, milliseconds);
					Assert.Equal(written.ToArray(), read.ToArray());
					Assert.Equal(written.ItsTimestamp, read.ItsTimestamp);
				}
				Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
			}
		}

		[Fact]
		public void ASweepOfAnotherLengthThanTheHeaderSaysIsRefusedAndTheFileStaysReadable()
		{
			IFile file = new DataFile(Path.Combine(_folder, "short.wsr"), FileType.RawFile);
			using (var writer = NewRecording(file, 3))
			{
				Assert.Throws<ArgumentException>(() => writer.WriteData(new SweepData(new byte[] { 1, 2 })));
				writer.WriteData(new SweepData(new byte[] { 7, 8, 9 }, 60, 5));
			}

			var bytes = File.ReadAllBytes(Path.Combine(_folder, "short.wsr"));
			Assert.Equal(28 + 8 + 3, bytes.Length);
			Assert.Equal(new byte[] { 7, 8, 9 }, bytes.Skip(36).ToArray());
		}

		[Fact]
		public void StartingARecordingAgainUnderTheSameNameReplacesTheOldFile()
		{
			IFile file = new DataFile(Path.Combine(_folder, "again.wsr"), FileType.ChannelStream);
			using (var writer = NewRecording(file, 2))
			{
				writer.WriteData(new SweepData(new byte[] { 1, 2 }));
				writer.WriteData(new SweepData(new byte[] { 3, 4 }));
			}
			using (NewRecording(file, 2))
			{
			}

			Assert.Equal(28, new FileInfo(Path.Combine(_folder, "again.wsr")).Length);
		}
	}
}
