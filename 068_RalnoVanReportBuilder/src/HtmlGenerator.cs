/*
 * Writes a report as one HTML file plus a folder of images and returns the file's path, or null if
 * any step throws. Generate sets the static image folder, copies one fixed file into it, then
 * calls the ReportOutputArgs overload of GenerateHtml. That overload visits each block in order
 * and sends it to the GenerateHtml overload for its type. The block overloads that emit images
 * call GenerateImage, which saves into the folder Generate set, so Generate must run before any of
 * them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Utils;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.ViewModel;
using RalnoVanResources;

namespace RalnoVan.ReportBuilder
{
	public static class HtmlGenerator
	{
		/// <summary>
		/// Shared by Generate and GenerateImage across calls; each Generate call overwrites it, and
		/// GenerateImage saves into whatever value the latest call left.
		/// </summary>
		private static String _imageFolder;

		/// <summary>
		/// Every exception, from folder creation, the copy, rendering or the write, is logged and
		/// turned into a null return, so callers must check for null rather than catch.
		/// </summary>
		public static String Generate(ReportOutputArgs args)
		{
			try
			{
				String path = String.Format(
					EmbeddedResourceTable.LookupString(14474),
					args.HtmlFolder(),
					Path.DirectorySeparatorChar,
					EmbeddedResourceTable.LookupString(14847));

				_imageFolder = path;

				// The folder must exist before File.Copy and image.Save write into it, since both
				// fail on a missing directory.
				if (!Directory.Exists(_imageFolder))
				{
					Directory.CreateDirectory(_imageFolder);
				}

				// The source file sits in a subfolder of the application base directory; overwrite
				// is true, so a rerun into the same HTML folder replaces the earlier copy instead
				// of throwing.
				File.Copy(
					Path.Combine(
						Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EmbeddedResourceTable.LookupString(14695)),
						EmbeddedResourceTable.LookupString(14686)),
					Path.Combine(_imageFolder, EmbeddedResourceTable.LookupString(15535)),
					true);

				String fileName = String.Format(
					EmbeddedResourceTable.LookupString(15521),
					args.HtmlFolder(),
					Path.DirectorySeparatorChar,
					args.HtmlFileName());

				// Rendering runs after the image folder is set, because rendered blocks save their
				// images into it as a side effect.
				String html = GenerateHtml(args);

				File.WriteAllText(fileName, html);

				return fileName;
			}
			catch (Exception e)
			{
				LogUtil.Error(EmbeddedResourceTable.LookupString(15547), e);
				return null;
			}
		}

		/// <summary>
		/// Returns only the bare file name, not the full path. With imageName null the name comes
		/// from a date stamp. A null image saves nothing and yields String.Empty, though the
		/// callers here already skip null images.
		/// </summary>
		private static String GenerateImage(Image image, String imageName = null)
		{
			if (image != null)
			{
				String fileName = String.Format(
					EmbeddedResourceTable.LookupString(15506),
					imageName ?? DateStampProvider.GetDateStamp());

				image.Save(Path.Combine(_imageFolder, fileName), ImageFormat.Png);

				return fileName;
			}

			return String.Empty;
		}

		/// <summary>
		/// Builds the title page. Title, Analyst, Location and NetworkId are HTML-encoded. Each of
		/// the three optional rows is emitted only when its value is not null, empty or whitespace.
		/// </summary>
		private static String GenerateHtml(TitlePageReportBlockViewModel viewModel)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(EmbeddedResourceTable.LookupString(15705));
			sb.Append(EmbeddedResourceTable.LookupString(15487));
			sb.AppendFormat(EmbeddedResourceTable.LookupString(15979), WebUtility.HtmlEncode(viewModel.Title));
			sb.Append(EmbeddedResourceTable.LookupString(15944));

			Image image = viewModel.TitleImage;
			if (image != null)
			{
				var fileName = GenerateImage(viewModel.TitleImage);

				// The file name goes in as a format argument next to a fixed fragment, so the
				// emitted reference points at the image file GenerateImage just saved.
				sb.AppendFormat(EmbeddedResourceTable.LookupString(15911), EmbeddedResourceTable.LookupString(15888), fileName);
			}

			sb.Append(EmbeddedResourceTable.LookupString(16359));

			if (!string.IsNullOrWhiteSpace(viewModel.Analyst))
			{
				sb.Append(EmbeddedResourceTable.LookupString(16290));
				sb.Append(EmbeddedResourceTable.LookupString(16202));
				sb.AppendFormat(EmbeddedResourceTable.LookupString(16255), WebUtility.HtmlEncode(viewModel.Analyst));
				sb.Append(EmbeddedResourceTable.LookupString(16359));
			}

			if (!string.IsNullOrWhiteSpace(viewModel.Location))
			{
				sb.Append(EmbeddedResourceTable.LookupString(16222));
				sb.Append(EmbeddedResourceTable.LookupString(16142));
				sb.AppendFormat(EmbeddedResourceTable.LookupString(16255), WebUtility.HtmlEncode(viewModel.Location));
				sb.Append(EmbeddedResourceTable.LookupString(16359));
			}

			if (!string.IsNullOrWhiteSpace(viewModel.NetworkId))
			{
				sb.Append(EmbeddedResourceTable.LookupString(16156));
				sb.Append(EmbeddedResourceTable.LookupString(12495));
				sb.AppendFormat(EmbeddedResourceTable.LookupString(16255), WebUtility.HtmlEncode(viewModel.NetworkId));
				sb.Append(EmbeddedResourceTable.LookupString(16359));
			}

			sb.Append(EmbeddedResourceTable.LookupString(12508));
			sb.Append(EmbeddedResourceTable.LookupString(12428));
			// CreatedAt is always emitted, formatted by AppendFormat with the current culture and
			// not HTML-encoded.
			sb.AppendFormat(EmbeddedResourceTable.LookupString(16255), viewModel.CreatedAt);
			sb.Append(EmbeddedResourceTable.LookupString(16359));
			sb.Append(EmbeddedResourceTable.LookupString(12418));
			sb.Append(EmbeddedResourceTable.LookupString(12471));

			return sb.ToString();
		}


		/// <summary>
		/// The image, when present, is written with the width and height from ItsReportImageSize,
		/// not the saved image's own pixel size; the title is reused, encoded, as a second argument
		/// of the image fragment.
		/// </summary>
		private static String GenerateHtml(GraphReportBlockViewModel viewModel)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(EmbeddedResourceTable.LookupString(12680));
			sb.AppendFormat(EmbeddedResourceTable.LookupString(12754), WebUtility.HtmlEncode(viewModel.Title));

			if (viewModel.ItsOriginalImage != null)
			{
				var fileName = GenerateImage(viewModel.ItsOriginalImage);

				sb.Append(EmbeddedResourceTable.LookupString(12664));
				sb.AppendFormat(EmbeddedResourceTable.LookupString(12584), EmbeddedResourceTable.LookupString(12599), fileName);
				sb.AppendFormat(EmbeddedResourceTable.LookupString(12572), WebUtility.HtmlEncode(viewModel.Title), viewModel.ItsReportImageSize.Width, viewModel.ItsReportImageSize.Height);
			}

			sb.Append(EmbeddedResourceTable.LookupString(13231));
			sb.Append(WebUtility.HtmlEncode(viewModel.Description));

			sb.Append(EmbeddedResourceTable.LookupString(13213));
			// The closing fragment is appended twice in a row, the same pattern as the image and
			// text block overloads.
			sb.Append(EmbeddedResourceTable.LookupString(13213));

			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the graph overload but built from its own resource fragments, so the two
		/// can be styled apart.
		/// </summary>
		private static String GenerateHtml(ImageReportBlockViewModel viewModel)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(EmbeddedResourceTable.LookupString(13506));
			sb.AppendFormat(EmbeddedResourceTable.LookupString(13543), WebUtility.HtmlEncode(viewModel.Title));

			if (viewModel.ItsOriginalImage != null)
			{
				var fileName = GenerateImage(viewModel.ItsOriginalImage);

				sb.Append(EmbeddedResourceTable.LookupString(13721));
				sb.AppendFormat(EmbeddedResourceTable.LookupString(13469), EmbeddedResourceTable.LookupString(13415), fileName);
				sb.AppendFormat(EmbeddedResourceTable.LookupString(13685), WebUtility.HtmlEncode(viewModel.Title), viewModel.ItsReportImageSize.Width, viewModel.ItsReportImageSize.Height);
			}

			sb.Append(EmbeddedResourceTable.LookupString(14073));
			sb.Append(WebUtility.HtmlEncode(viewModel.Description));

			sb.Append(EmbeddedResourceTable.LookupString(14012));
			sb.Append(EmbeddedResourceTable.LookupString(14012));

			return sb.ToString();
		}


		/// <summary>
		/// Row 0 of orderedCaptions is the header row and sets the column count for every row. Each
		/// later row needs at least that many entries, or indexing throws. An empty outer array
		/// also throws at row 0. Either exception reaches Generate's catch, and Generate returns
		/// null.
		/// </summary>
		private static String GenerateHtml(String title, String description, String[][] orderedCaptions)
		{
			bool isEven = false;
			int i, j;

			StringBuilder sb = new StringBuilder();

			sb.Append(EmbeddedResourceTable.LookupString(11225));
			sb.Append(EmbeddedResourceTable.LookupString(10547)).Append(WebUtility.HtmlEncode(title)).Append(EmbeddedResourceTable.LookupString(10510));
			sb.Append(EmbeddedResourceTable.LookupString(11233));
			sb.Append(EmbeddedResourceTable.LookupString(14313));
			sb.Append(EmbeddedResourceTable.LookupString(11249));

			for (j = 0; j < orderedCaptions[0].Length; ++j)
			{
				sb.Append(EmbeddedResourceTable.LookupString(11170) + ResourceTables.GetInt(4) + EmbeddedResourceTable.LookupString(11138))
					.Append(WebUtility.HtmlEncode(orderedCaptions[0][j]))
					.Append(EmbeddedResourceTable.LookupString(11167));
			}

			sb.Append(EmbeddedResourceTable.LookupString(11157));
			sb.Append(EmbeddedResourceTable.LookupString(11115));
			// The first body row is rendered with the "even" fragment, then rows alternate. Three
			// body rows get even, odd, even.
			isEven = true;
			sb.Append(EmbeddedResourceTable.LookupString(11155));

			for (i = 1; i < orderedCaptions.Length; ++i)
			{
				sb.Append(
					EmbeddedResourceTable.LookupString(11128) +
					(isEven ? EmbeddedResourceTable.LookupString(11103) : EmbeddedResourceTable.LookupString(11072)) +
					EmbeddedResourceTable.LookupString(11099));

				for (j = 0; j < orderedCaptions[0].Length; ++j)
				{
					String caption = orderedCaptions[i][j];

					sb.Append(EmbeddedResourceTable.LookupString(11092)).Append(WebUtility.HtmlEncode(caption)).Append(EmbeddedResourceTable.LookupString(11090));
				}

				sb.Append(EmbeddedResourceTable.LookupString(11157));
				isEven = !isEven;
			}

			sb.Append(EmbeddedResourceTable.LookupString(11048));
			sb.Append(EmbeddedResourceTable.LookupString(11462));
			sb.AppendFormat(EmbeddedResourceTable.LookupString(11450), WebUtility.HtmlEncode(description));
			sb.Append(EmbeddedResourceTable.LookupString(11439));

			return sb.ToString();
		}

		private static String GenerateHtml(TextReportBlockViewModel viewModel)
		{
			StringBuilder sb = new StringBuilder();

			// RECOMMENDATIONS gets its own opening and heading fragments; every other panel type
			// shares the default pair.
			TextPanelType textPanelType = viewModel.GetTextPanelType();

			switch (textPanelType)
			{
				case TextPanelType.RECOMMENDATIONS:
					sb.Append(EmbeddedResourceTable.LookupString(8358));
					sb.AppendFormat(EmbeddedResourceTable.LookupString(8320), WebUtility.HtmlEncode(viewModel.Title));
					break;
				default:
					sb.Append(EmbeddedResourceTable.LookupString(8343));
					sb.AppendFormat(EmbeddedResourceTable.LookupString(8310), WebUtility.HtmlEncode(viewModel.Title));
					break;
			}

			sb.Append(EmbeddedResourceTable.LookupString(8261));
			// The replacement runs after encoding, so the fragment inserted for each match stays
			// live markup and is not escaped.
			sb.Append(WebUtility.HtmlEncode(viewModel.Description).Replace(EmbeddedResourceTable.LookupString(8255), EmbeddedResourceTable.LookupString(10165)));

			sb.Append(EmbeddedResourceTable.LookupString(10162));
			sb.Append(EmbeddedResourceTable.LookupString(10162));

			return sb.ToString();
		}

		/// <summary>
		/// Builds the document head with the encoded report title, then appends each block in
		/// order. Each block is preceded by a page label. A block matching none of the known types
		/// gets only its label.
		/// </summary>
		private static String GenerateHtml(ReportOutputArgs args)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(EmbeddedResourceTable.LookupString(6189));
			sb.Append(EmbeddedResourceTable.LookupString(6297));
			sb.Append(EmbeddedResourceTable.LookupString(6368));
			sb.Append(EmbeddedResourceTable.LookupString(9996));
			sb.Append(EmbeddedResourceTable.LookupString(6324));
			sb.Append(WebUtility.HtmlEncode(args.Title));
			sb.Append(EmbeddedResourceTable.LookupString(6256));
			sb.AppendFormat(EmbeddedResourceTable.LookupString(6205), EmbeddedResourceTable.LookupString(6600));
			sb.Append(EmbeddedResourceTable.LookupString(6332));
			sb.Append(EmbeddedResourceTable.LookupString(6228));
			sb.Append(EmbeddedResourceTable.LookupString(6337));

			Int32 i = 0;
			String pageLabel = null;

			foreach (AbstractReportBlockViewModel block in args.Blocks)
			{
				// The index is post-incremented, so the first block is labelled with 0, the second
				// with 1, and so on.
				pageLabel = String.Format(RalnoVanResources.Resources.ReportFormatPageN, i++);
				sb.AppendFormat(EmbeddedResourceTable.LookupString(6623), pageLabel);

				// Type checks run top to bottom and the first match wins; a block that passes an
				// earlier test never reaches a later one.
				if (block as TitlePageReportBlockViewModel != null)
				{
					sb.Append(GenerateHtml(block as TitlePageReportBlockViewModel));
				}
				else if (block as GraphReportBlockViewModel != null)
				{
					sb.Append(GenerateHtml(block as GraphReportBlockViewModel));
				}
				else if (block as TableReportBlockViewModel != null)
				{
					// Table blocks go through the title/description/caption overload, using
					// GenerateOrderedCaptions for the grid.
					sb.Append(
						GenerateHtml(
							block.Title,
							block.Description,
							((TableReportBlockViewModel)block).GenerateOrderedCaptions()));
				}
				else if (block as TextReportBlockViewModel != null)
				{
					sb.Append(GenerateHtml(block as TextReportBlockViewModel));
				}
				else if (block as ImageReportBlockViewModel != null)
				{
					sb.Append(GenerateHtml(block as ImageReportBlockViewModel));
				}
				else if (block as PageBreakViewModel != null)
				{
					sb.Append(GenerateHtmlPageBreak());
				}
			}

			sb.Append(EmbeddedResourceTable.LookupString(6568));

			return sb.ToString();
		}

		/// <summary>
		/// Returns the same fixed fragment on each call, so page breaks carry no per-block data.
		/// </summary>
		private static String GenerateHtmlPageBreak()
		{
			return EmbeddedResourceTable.LookupString(10087);
		}
	}
}
