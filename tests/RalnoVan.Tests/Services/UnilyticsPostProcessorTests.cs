using System;
using System.IO;
using RalnoVan.UnilyticsLogger.PostProcessor;
using Xunit;

namespace RalnoVan.Tests.Services
{
	public class UnilyticsPostProcessorTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "unilytics-" + Guid.NewGuid().ToString("N"));

		public UnilyticsPostProcessorTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void TheOutputIsWrittenBesideTheProcessedAssembly()
		{
			int exitCode = UnilyticsPostProcessor.Main(new[] { Path.Combine(_folder, "App.dll"), "stamp.txt" });

			Assert.Equal(0, exitCode);
			Assert.Equal("123", File.ReadAllText(Path.Combine(_folder, "stamp.txt")));
		}

		[Fact]
		public void WithoutAnOutputPathNothingIsWritten()
		{
			Assert.Equal(1, UnilyticsPostProcessor.Main(new[] { Path.Combine(_folder, "App.dll") }));
			Assert.Empty(Directory.GetFiles(_folder));
		}
	}
}
