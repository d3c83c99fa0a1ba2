extern alias Mac;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using CoreGraphics;
using Mac::RalnoVan.Inssider.Mac.Controllers;
using Mac::RalnoVan.Inssider.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// 003's main window controller, composed through MEF as the Mac programs compose it, on the AppKit stand-in.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class MainWindowTests : System.IDisposable
	{
		public void Dispose()
		{
			Foundation.NSBundle.SetMainBundlePath(null);
		}

		private static MainWindowController ComposeMainWindowController(CompositionContainer container)
		{
			// The window takes its title from the bundle's Info.plist, as the program's bundle has one.
			string bundle = Path.Combine(Path.GetTempPath(), "MainWindowTests");
			Directory.CreateDirectory(bundle);
			File.WriteAllText(Path.Combine(bundle, "Info.plist"),
				"<?xml version=\"1.0\"?><plist version=\"1.0\"><dict><key>CFBundleDisplayName</key><string>Test</string></dict></plist>");
			Foundation.NSBundle.SetMainBundlePath(bundle);
			container.ComposeExportedValue(new InssiderColorFactory());
			return container.GetExportedValue<MainWindowController>();
		}

		[Fact]
		public void TheHelpOverlaySizesTheWindowToItselfAndALaterResizeHidesIt()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(MainWindowController))))
			{
				var controller = ComposeMainWindowController(container);
				var window = controller.Window;
				Assert.Equal("MainWindow", window.GetType().Name);

				controller.ShowHelpOverlayContainer();

				Assert.Equal(1118, (double)window.Frame.Width);
				Assert.Equal(680, (double)window.Frame.Height);
				Assert.False(HelpOverlay(controller).Hidden);

				window.SetContentSize(new CGSize { Width = 900, Height = 600 });

				Assert.True(HelpOverlay(controller).Hidden);
			}
		}

		[Fact]
		public void HidingTheRightGraphMovesTheDividerToItsEndAndShowingBothRestoresTheSplit()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(MainWindowController))))
			{
				var controller = ComposeMainWindowController(container);
				Assert.NotNull(controller.Window);
				var splitter = (AppKit.NSSplitView)typeof(MainWindowController)
					.GetProperty("graphContainerSplitter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.GetValue(controller);
				splitter.IsVertical = true;
				splitter.Frame = new CGRect(0, 0, 1000, 400);
				var left = new AppKit.NSView(new CGRect(0, 0, 300, 400));
				splitter.AddSubview(left);

				controller.HideRightGraph();
				Assert.Equal(999, (double)splitter.GetPositionOfDivider(0));

				controller.ShowBothGraphs();
				Assert.Equal(300, (double)splitter.GetPositionOfDivider(0));

				controller.HideLeftGraph();
				Assert.Equal(0, (double)splitter.GetPositionOfDivider(0));
			}
		}

		[Fact]
		public void ADetailsPaneOpenedWithTheWindowAwayFromTheScreensLeftEdgeFillsTheStripBesideTheMainRegion()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(MainWindowController))))
			{
				var controller = ComposeMainWindowController(container);
				controller.Window.SetFrame(new CGRect(400, 200, 1118, 680), true);
				MacPrograms.Outlet<AppKit.NSView>(controller, "mainRegion").Frame = new CGRect(0, 0, 700, 600);

				controller.ShowRadioDetailsView();

				CGRect details = MacPrograms.Outlet<AppKit.NSView>(controller, "detailRegionContainer").Frame;
				Assert.Equal(700, (double)details.X);
				Assert.Equal(418, (double)details.Width);
			}
		}

		private static AppKit.NSView HelpOverlay(MainWindowController controller)
		{
			return (AppKit.NSView)typeof(MainWindowController)
				.GetProperty("helpOverlayContainer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.GetValue(controller);
		}
	}
}
