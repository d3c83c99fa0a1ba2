extern alias Mac;
using System;
using System.IO;
using AppKit;
using Mac::Macssider.Services;
using Mac::RalnoVan.Infrastructure.Mac.Services;
using Mac::RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Macssider program's two pieces of the .wsx export that build (the export menu's view
	/// model, 018 WSXExportMenuViewModel, waits outside the Mac parts): where the file goes, and
	/// the copy of the bundled template that is written into.
	/// </summary>
	public class WsxExportPiecesTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "wsx-" + Guid.NewGuid().ToString("N"));

		public WsxExportPiecesTests()
		{
			Directory.CreateDirectory(Path.Combine(_dir, "Resources"));
			Directory.CreateDirectory(Path.Combine(_dir, "Home", "Logs"));
		}

		public void Dispose()
		{
			NSSavePanel.ChosenPath = null;
			Directory.Delete(_dir, true);
		}


		[Fact]
		public void TheTemplateIsCopiedBesideTheLogFolderAndEachPreparationStartsFromTheBundledOne()
		{
			File.WriteAllText(Path.Combine(_dir, "Resources", "Template.wsx"), "template");
			var appInfo = new AppInfoProvider("Macssider", Guid.NewGuid(), "1.0", Path.Combine(_dir, "Resources"));
			var preparer = new MacTemplateDbPreparer(new LogPaths(Path.Combine(_dir, "Home", "Logs")), appInfo);

			string copy = preparer.PrepareTemplateDb();
			Assert.Equal(Path.Combine(_dir, "Home", "Template.wsx"), copy);
			File.WriteAllText(copy, "recorded");

			Assert.Equal("template", File.ReadAllText(preparer.PrepareTemplateDb()));
			Assert.Throws<FileNotFoundException>(() =>
				new MacTemplateDbPreparer(new LogPaths(Path.Combine(_dir, "Home", "Logs")),
					new AppInfoProvider("Macssider", Guid.NewGuid(), "1.0", _dir)).PrepareTemplateDb());
		}

		private sealed class LogPaths : OuiPathsProvider
		{
			public LogPaths(string logPath) { ItsLogPath = logPath; }
		}
	}
}
