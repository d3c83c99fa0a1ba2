using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using Ionic.Zip;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The report builder's project job: a report's blocks (title page, a table from a reportable view, a
	/// text block, a page break) saved by ReportSerializer through ReportArchiveWriter into a zip, and a
	/// table block read back from it.
	/// </summary>
	public class ReportProjectTests
	{
		/// <summary>A view that hands the report its table, as the spectrum views do.</summary>
		private sealed class TableView : IReportable
		{
			private readonly string[][] table;

			public TableView(string name, string[][] table)
			{
				this.table = table;
				ItsReportData = new ReportData { ItsBaseName = name, ItsTitle = name, ItsTableContents = table };
			}

			public bool ItsShowInAddToReportFlag => true;

			public ReportData ItsReportData { get; }

			public Image GetCurrentViewSnapshotForReport(int width, int height)
			{
				ItsReportData.ItsTableContents = table;
				ItsReportData.ItsTimestamp = "12:00:00";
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
			new[] { "6", "40%" }
		};

		private static TableReportBlockViewModel TableBlock(string name)
		{
			var view = new TableView(name, Channels);
			AbstractReportBlockViewModel.ItsReportableItems = new Dictionary<string, IReportable> { { name, view } };
			return new TableReportBlockViewModel(view);
		}

		[Fact]
		public void SavedProjectHoldsEveryBlockAndTheTableReadsBack()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				var title = new TitlePageReportBlockViewModel { ItsReportTitle = "Site survey <1>" };
				TableReportBlockViewModel table = TableBlock("Channel table");
				var text = new TextReportBlockViewModel(TextPanelType.Comments);
				var blocks = new List<AbstractReportBlockViewModel> { title, table, text, new PageBreakViewModel() };
				string project = Path.Combine(dir, "survey.zip");

				ReportSerializer.Save(blocks, project);

				using (ZipFile zip = ZipFile.Read(project))
				{
					zip.ExtractAll(dir);
					// One XML entry for the blocks and the table's thumbnail beside it.
					Assert.Equal(2, zip.Entries.Count(e => !e.IsDirectory));
				}
				string xmlFile = Directory.GetFiles(dir).Single(f => f != project);
				XElement root = XElement.Load(xmlFile);
				List<XElement> written = root.Elements().Single().Elements().ToList();
				Assert.Equal(4, written.Count);
				Assert.Equal("Site survey <1>", (string)written[0].Elements().First());

				var reloaded = new TableReportBlockViewModel("Channel table", written[1], dir);
				Assert.Equal(Channels, reloaded.ItsTableContents);
				Assert.NotEmpty(table.DataHash);
				Assert.Equal(table.DataHash, reloaded.DataHash);
				Assert.NotNull(reloaded.ItsThumbnailImage);
				Assert.Equal("Comments", text.HeaderText);
				Assert.Equal(text.ItsHeaderText, (string)written[2].Element(IDictionary.HeaderText));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void ProjectSavedUnderOneCultureOpensUnderAnotherWithATableThatHadNoThumbnail()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				var title = new TitlePageReportBlockViewModel { ItsReportTitle = "Site survey", ItsDate = new DateTime(2026, 12, 14, 18, 50, 37) };
				TableReportBlockViewModel table = TableBlock("Channel table");
				table.ItsThumbnailImage = null;
				string project = Path.Combine(dir, "survey.zip");
				ReportSerializer.Save(new List<AbstractReportBlockViewModel> { title, table }, project);

				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				List<AbstractReportBlockViewModel> blocks = ReportLoader.ReadBlocks(project);

				Assert.Equal(new DateTime(2026, 12, 14, 18, 50, 37), ((TitlePageReportBlockViewModel)blocks[0]).ItsDate);
				var reloaded = (TableReportBlockViewModel)blocks[1];
				Assert.Equal(Channels, reloaded.ItsTableContents);
				Assert.Null(reloaded.ItsThumbnailImage);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void TableContentsOfAnyOtherTypeAreRefusedOnLoad()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				new Bitmap(4, 4).Save(Path.Combine(dir, "thumb.png"));
				byte[] foreign;
				using (var stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, new List<int> { 1, 2 });
					foreign = stream.ToArray();
				}
				var element = new XElement(RalnoVan.ReportBuilder.Constants.TableBlockEl,
					new XElement(RalnoVan.ReportBuilder.Constants.TableNameEl, "t"),
					new XElement(RalnoVan.ReportBuilder.Constants.TableDataHashEl, ""),
					new XElement(RalnoVan.ReportBuilder.Constants.TableContentsEl, Convert.ToBase64String(foreign)),
					new XElement(RalnoVan.ReportBuilder.Constants.TableImageDirEl, "thumb.png"));

				Assert.Throws<SerializationException>(() => new TableReportBlockViewModel("t", element, dir));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void TablesHashAlikeOnlyWhenEveryCellMatches()
		{
			string first = TableBlock("a").DataHash;
			string again = TableBlock("b").DataHash;
			var other = new TableView("c", new[] { new[] { "Channel", "Utilization" }, new[] { "1", "13%" } });
			AbstractReportBlockViewModel.ItsReportableItems = new Dictionary<string, IReportable> { { "c", other } };

			Assert.Equal(first, again);
			Assert.NotEqual(first, new TableReportBlockViewModel(other).DataHash);
		}

		[Fact]
		public void DateStampsNeverRepeatSoImageNamesDoNotCollide()
		{
			var stamps = Enumerable.Range(0, 200).Select(i => Util.GetDateStamp()).ToList();
			Assert.Equal(stamps.Count, stamps.Distinct().Count());
		}

		[Fact]
		public void ImagesScaleToTheLargestSizeOfTheirAspectThatFits()
		{
			Assert.Equal(new Size(120, 60), Util.ScaleToFit(new Size(120, 90), new Size(400, 200)));
			Assert.Equal(new Size(60, 90), Util.ScaleToFit(new Size(120, 90), new Size(20, 30)));
			Assert.Null(Util.DownScaleImage(10, 10, null));
			Assert.Equal("a\tb" + Environment.NewLine + "c" + Environment.NewLine, Util.TableToText(new[] { new[] { "a", "b" }, new[] { "c" } }));
		}
	}
}
