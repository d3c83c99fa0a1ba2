using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The report builder's HTML job (what the side bar's preview and HTML export run): HtmlGenerator.Generate
	/// writes the report's page and its pictures. The generator's file names and markup are hidden strings, so
	/// here they are their opaque keys ("LookupStringN", relative to the working folder); the user's text goes
	/// in encoded, in block order. And the report project job read back: ReportLoader.ReadBlocks.
	/// </summary>
	public class ReportHtmlTests : IDisposable
	{
		/// <summary>A view that hands the report its table or its picture, as the spectrum views do.</summary>
		private sealed class ReportView : IReportable
		{
			public ReportView(string name, ReportBlockTypeEnum type, string[][] table = null)
			{
				ItsReportData = new ReportData
				{
					ItsBaseName = name, ItsTitle = name, ItsReportBlockType = type, ItsTableContents = table,
					ItsUserDescription = "Noise <near> ch 6"
				};
			}

			public bool ItsShowInAddToReportFlag => true;

			public ReportData ItsReportData { get; }

			public Image GetCurrentViewSnapshotForReport(int width, int height)
			{
				return new Bitmap(width * 2, height * 2);
			}

			public void UpdateReportDescription(string userDescription)
			{
				ItsReportData.ItsUserDescription = userDescription;
			}
		}

		private static readonly string[][] Channels =
		{
			new[] { "Channel", "Utilization" },
			new[] { "1", "12%" },
			new[] { "6", "40% & rising" }
		};

		private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private readonly string oldDirectory = Environment.CurrentDirectory;
		// The page's stylesheet, which Generate copies beside the pictures.
		private readonly string styleSheet = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LookupString14695", "LookupString14686");

		public ReportHtmlTests()
		{
			Directory.CreateDirectory(dir);
			Environment.CurrentDirectory = dir;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = oldDirectory;
			AbstractReportBlockViewModel.ItsReportableItems = null;
			if (File.Exists(styleSheet))
				Directory.Delete(Path.GetDirectoryName(styleSheet), true);
			Directory.Delete(dir, true);
		}

		private static List<AbstractReportBlockViewModel> Blocks()
		{
			var table = new ReportView("Channel table", ReportBlockTypeEnum.Table, Channels);
			var graph = new ReportView("Spectrum", ReportBlockTypeEnum.Graph);
			AbstractReportBlockViewModel.ItsReportableItems = new Dictionary<string, IReportable>
			{
				{ "Channel table", table }, { "Spectrum", graph }
			};
			var text = new TextReportBlockViewModel(TextPanelType.Comments) { Description = "Move the AP \"east\"" };
			return new List<AbstractReportBlockViewModel>
			{
				new TitlePageReportBlockViewModel { ItsReportTitle = "Site <survey>" },
				ReportBlockFactory.GetViewModelByReportType(table),
				ReportBlockFactory.GetImageBlockViewModelByType(graph),
				text,
				new PageBreakViewModel()
			};
		}

		[Fact]
		public void GenerateWritesThePageWithTheBlocksInOrderAndTheGraphsPicture()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(styleSheet));
			File.WriteAllText(styleSheet, "style");
			List<AbstractReportBlockViewModel> blocks = Blocks();

			string page = HtmlGenerator.Generate(new ReportOutputArgs(dir, "report.htm", "Site <survey>", blocks));

			Assert.Equal("LookupString15521", page);
			string html = File.ReadAllText(Path.Combine(dir, page));
			int[] order =
			{
				html.IndexOf("Site &lt;survey&gt;", StringComparison.Ordinal),
				html.IndexOf("Utilization", StringComparison.Ordinal),
				html.IndexOf("40% &amp; rising", StringComparison.Ordinal),
				html.IndexOf("Noise &lt;near&gt; ch 6", StringComparison.Ordinal),
				html.IndexOf("Move the AP &quot;east&quot;", StringComparison.Ordinal)
			};
			Assert.DoesNotContain(-1, order);
			Assert.Equal(order.OrderBy(i => i), order);
			Assert.Equal("style", File.ReadAllText(Path.Combine(dir, "LookupString14474", "LookupString15535")));
			// The graph's picture, taken from its view at the side bar's image size (the view draws it twice as big).
			using (var picture = new Bitmap(Path.Combine(dir, "LookupString14474", "LookupString15506")))
				Assert.Equal(new Size(240, 180), picture.Size);
		}

		[Fact]
		public void WithoutItsStyleSheetNoPageIsWritten()
		{
			string page = HtmlGenerator.Generate(new ReportOutputArgs(dir, "report.htm", "Site", Blocks()));

			Assert.Null(page);
			Assert.False(File.Exists(Path.Combine(dir, "LookupString15521")));
		}

		[Fact]
		public void ASavedReportReadsBackBlockByBlock()
		{
			List<AbstractReportBlockViewModel> blocks = Blocks();
			string project = Path.Combine(dir, "survey.zip");
			ReportSerializer.Save(blocks, project);

			List<AbstractReportBlockViewModel> read = ReportLoader.ReadBlocks(project);

			Assert.Equal(blocks.Select(b => b.GetType()), read.Select(b => b.GetType()));
			Assert.Equal("Site <survey>", ((TitlePageReportBlockViewModel)read[0]).ItsReportTitle);
			Assert.Equal(Channels, ((TableReportBlockViewModel)read[1]).ItsTableContents);
			var graph = (GraphReportBlockViewModel)read[2];
			Assert.Equal("Spectrum", graph.BaseName);
			Assert.Equal(new Size(240, 180), graph.ItsOriginalImage.Size);
			Assert.Equal("Move the AP \"east\"", read[3].Description);
		}
	}
}
