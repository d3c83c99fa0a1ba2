/*
 * Writes an HTML report page from ReportOutputArgs, either into the chosen save folder or into the
 * report builder's temp directory as a preview. Generate picks the destination, copies a support
 * file from the executable's folder, and writes the text that MakeHTMLFile returns. MakeHTMLFile
 * writes the head, an optional logo and the optional site and prepared-by and prepared-for
 * entries, then the date. It then passes each graph, table, text or image block to MakeImageBlock,
 * MakeTableBlock or MakeTextBlock. On save, the logo and image files are copied into the support
 * folder and linked by file name; a preview links them by their original paths.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;

namespace RalnoVan.ReportBuilder
{
    public static class HTMLGenerator
    {
        private const string ReportFilesFolder = "report-files";
        private static readonly Logger Log = new Logger(a.k.ae(2518));
        
        /// <summary>
        /// Both branches overwrite existing files, so saving again or previewing again replaces the
        /// earlier output instead of failing.
        /// </summary>
        public static void Generate(ReportOutputArgs args, bool isPreview)
        {
            // The separator is added once here so that every later name is joined by plain
            // concatenation and lands inside the save folder.
            string saveLocation = args.SaveLocation + Path.DirectorySeparatorChar;
            
            // Try to write out the report html file.
            try
            {
                // Holds the support folder path with a trailing separator, so MakeHTMLFile can
                // append bare file names to it. It is computed for previews too, but MakeHTMLFile
                // reads it only when isPreview is false.
                string tableFn = saveLocation + a.k.ae(1) + Path.DirectorySeparatorChar;

                string executingDir =
                    Path.GetDirectoryName(Application.ExecutablePath);

                if (!isPreview)
                {
                    // The folder must exist before the copy below and before MakeHTMLFile copies
                    // the logo and images into it.
                    if (!Directory.Exists(saveLocation + a.k.ae(1)))
                    {
                        DirectoryInfo info = Directory.CreateDirectory(saveLocation + a.k.ae(1));
                    }
                    File.Copy(executingDir + a.k.ae(26), saveLocation + a.k.ae(1) + Path.DirectorySeparatorChar + a.k.ae(47), true);
                    // MakeHTMLFile runs, and does all its copying, before WriteAllText starts, so
                    // a failed copy means no page is written.
                    File.WriteAllText(saveLocation + args.SaveAsName, MakeHTMLFile(args, tableFn, false));
                }
                else // For a preview.
                {
                    // A preview uses fixed names in the temp directory, so each preview replaces
                    // the one before it and the save folder is never touched.
                    File.Copy(executingDir + a.k.ae(26), Settings.Settings.ReportBuilderTempDirectory + a.k.ae(66), true);
                    File.WriteAllText(Settings.Settings.ReportBuilderTempDirectory + a.k.ae(105), MakeHTMLFile(args, tableFn, true));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing image or logo file during a copy, is logged as
                // a warning and passed on to the caller; on save the support folder and earlier
                // copies may be left behind without the page.
                Log.Warn(a.k.ae(154), ex);
                // A bare throw passes the same exception on with its original stack trace after it
                // has been logged.
                throw;
            }
        }
        
        /// <summary>
        /// Only the title is inserted through format placeholders, and it is inserted twice. The
        /// image path and the description are appended as given, between fixed pieces.
        /// </summary>
        private static string MakeImageBlock(string title, string description, string imagePath)
        {   // For a block with an image.

            StringBuilder string_builder = new StringBuilder();

            string_builder.Append(a.k.ae(235));
            string_builder.AppendFormat(a.k.ae(288), title);
            string_builder.Append(a.k.ae(313));
            string_builder.Append(imagePath);
            string_builder.AppendFormat(a.k.ae(384), title);
            string_builder.Append(a.k.ae(423));
            string_builder.Append(a.k.ae(486));
            string_builder.Append(description);
            string_builder.Append(a.k.ae(493));
            string_builder.Append(a.k.ae(514));

            return string_builder.ToString();
        }

        // For a table block.
        private static string MakeTableBlock(string title, string description, string[][] tableContents)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append(a.k.ae(235));

            stringBuilder
                .Append(a.k.ae(527)).Append(title).Append(a.k.ae(536));

            stringBuilder.AppendLine(a.k.ae(547));
            stringBuilder.AppendLine(a.k.ae(564));
            stringBuilder.AppendLine(a.k.ae(579));

            // The number 50 is joined into the prefix of every header cell as the text "50", so it
            // is the same for every column. AppendLine puts a line break after that prefix, before
            // the cell text.
            for (int i = 0; i < tableContents[0].Length; i++)
            {
                stringBuilder.AppendLine(

                              a.k.ae(626) +
                              50 +
                              a.k.ae(689)).Append(tableContents[0][i]).Append(a.k.ae(694));
            }

            stringBuilder.AppendLine(a.k.ae(705));
            stringBuilder.AppendLine(a.k.ae(716));

            // Body rows alternate between two class pieces. In a table of four rows, rows 1 and 3
            // get a.k.ae(780) and row 2 gets a.k.ae(771).
            bool odd = true;

            stringBuilder.AppendLine(a.k.ae(733));

            // Starting at 1 skips the header row, so a table with only a header gives an empty
            // body.
            for (int row = 1; row < tableContents.Length; row++)
            {
                stringBuilder.Append(a.k.ae(748) +
                                      (odd ? a.k.ae(780) : a.k.ae(771))
                                      + a.k.ae(787));

                for (int i = 0; i < tableContents[0].Length; i++)
                {
                    string cellContents = tableContents[row][i];

                    stringBuilder.Append(a.k.ae(792)).Append(cellContents).Append(a.k.ae(803));
                }

                // The same closing piece ends the header row and each body row. It uses Append,
                // not AppendLine, so body rows are not separated by line breaks.
                stringBuilder.Append(a.k.ae(705));

                odd = !odd;
            }

            stringBuilder.AppendLine(a.k.ae(814));

            stringBuilder.AppendLine(a.k.ae(831));
            // Unlike the other blocks, a table puts its description after the table, not before
            // it.
            stringBuilder.AppendFormat(a.k.ae(848), description);
            stringBuilder.Append(a.k.ae(514));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// This builds the image block's layout without the image part. It is the only block that
        /// replaces every a.k.ae(943) in the description with a.k.ae(948) before appending it.
        /// </summary>
        private static string MakeTextBlock(string title, string description)
        {   // For other blocks without an image or table

            StringBuilder string_builder = new StringBuilder();

            string_builder.Append(a.k.ae(235));
            string_builder.Append(a.k.ae(527)).Append(title).Append(a.k.ae(536));
            string_builder.Append(a.k.ae(423));
            string_builder.Append(a.k.ae(486));
            string_builder.Append(description.Replace(a.k.ae(943), a.k.ae(948)));
            string_builder.Append(a.k.ae(493));
            string_builder.Append(a.k.ae(514));

            return string_builder.ToString();
        }

        /// <summary>
        /// filesDirectory must end with a separator and already exist. It is used only when
        /// isPreview is false, as the target of logo and image copies.
        /// </summary>
        private static string MakeHTMLFile(ReportOutputArgs args, string filesDirectory, bool isPreview)
        {   // For an HTML file.

            StringBuilder string_builder = new StringBuilder();

            // The head section
            string_builder.AppendLine(a.k.ae(961));
            string_builder.AppendLine(a.k.ae(1004));
            string_builder.AppendLine(a.k.ae(1035));
            string_builder.AppendLine(a.k.ae(1122));
            string_builder.AppendLine(a.k.ae(1135));

            // HTML title
            string_builder.Append(a.k.ae(1273));
            string_builder.Append(args.Title);
            string_builder.Append(a.k.ae(1290));

            // Only this head line differs between a preview and a saved page.
            if (isPreview)
            {
                string_builder.AppendLine(a.k.ae(1457));
            }
            else
            {

                string_builder.AppendLine(a.k.ae(1307));
            }

            string_builder.AppendLine(a.k.ae(1601));
            string_builder.AppendLine(a.k.ae(1616));
            string_builder.AppendLine(a.k.ae(1629));
            // The title is written twice: once in the pieces above and once here through a format
            // placeholder.
            string_builder.AppendFormat(a.k.ae(1672), args.Title);
            string_builder.AppendLine(a.k.ae(1733));

            // Logo

            if (!string.IsNullOrEmpty(args.LogoPath))
            {
                // A preview links the logo by its original path. A saved page gets a copy in the
                // support folder, linked by the same a.k.ae(1856) prefix plus the file name that
                // saved images use.
                if (isPreview)
                {
                    string_builder.Append(a.k.ae(1806));
                    string_builder.Append(args.LogoPath);
                    string_builder.Append(a.k.ae(1827));
                }
                else
                {
                    File.Copy(args.LogoPath, filesDirectory + Path.GetFileName(args.LogoPath), true);
                    string_builder.Append(a.k.ae(1806));
                    string_builder.Append(a.k.ae(1856));
                    string_builder.Append(Path.GetFileName(args.LogoPath));
                    string_builder.Append(a.k.ae(1827));
                }
            }
            
            // The same closing piece ends the logo area and each of the entries below.
            string_builder.AppendLine(a.k.ae(1887));
            
            // Site 
            if (!string.IsNullOrEmpty(args.SiteInfo))
            {
                // Each optional entry is written only when its text is neither null nor empty, and
                // all of them share the a.k.ae(2012) format.
                string_builder.AppendLine(a.k.ae(1898));
                string_builder.AppendLine(a.k.ae(1989));
                string_builder.AppendFormat(a.k.ae(2012), args.SiteInfo);
                string_builder.AppendLine(a.k.ae(1887));
            }

            //Prepared By
            if (!string.IsNullOrEmpty(args.PreparedBy))
            {
                string_builder.AppendLine(a.k.ae(2053));
                string_builder.AppendLine(a.k.ae(2148));
                string_builder.AppendFormat(a.k.ae(2012), args.PreparedBy);
                string_builder.AppendLine(a.k.ae(1887));
            }

            //Prepared For
            if (!string.IsNullOrEmpty(args.PreparedFor))
            {
                string_builder.AppendLine(a.k.ae(2175));
                string_builder.AppendLine(a.k.ae(2272));
                string_builder.AppendFormat(a.k.ae(2012), args.PreparedFor);
                string_builder.AppendLine(a.k.ae(1887));
            }

            //Prepared Date
            string_builder.AppendLine(a.k.ae(2301));
            // The date entry has no emptiness check, so its label is always written. A null value
            // formats as an empty string.
            string_builder.AppendLine(a.k.ae(2382));
            string_builder.AppendFormat(a.k.ae(2012), args.PreparedDate);
            string_builder.AppendLine(a.k.ae(1887));

            // End the head section and begin the body.
            string_builder.AppendLine(a.k.ae(514));

            string_builder.AppendLine(a.k.ae(2395));

            // The blocks keep their list order in the page. A block that is none of the four
            // tested types adds nothing.
            foreach (AbstractReportBlock block in args.Blocks)
            {
                if (block as GraphBlock != null)
                {
                    var imagePath = ((GraphBlock)block).ItsImageName;
                    if (!isPreview)
                    {
                        // On save the graph name gets the suffix only when it lacks it, and the
                        // file is copied into the support folder under that name so the saved
                        // page can link to it by a relative path.
                        string imageFile = imagePath + (imagePath.EndsWith(a.k.ae(2468)) ? "" : a.k.ae(2468));
                        File.Copy(imageFile, filesDirectory + Path.GetFileName(imageFile), true);
                        string_builder.AppendLine(MakeImageBlock(block.ItsTitle,
                                                     block.ItsHtmlDescription,
                                                     a.k.ae(1856) +
                                                     Path.GetFileName(imageFile)));
                    }
                    else
                    {
                        // A preview adds the suffix by the same rule but links the file where it
                        // already is.
                        string_builder.AppendLine(MakeImageBlock(block.ItsTitle,
                                                     block.ItsHtmlDescription,
                                                     imagePath +
                                                     (imagePath.EndsWith(a.k.ae(2468)) ? "" : a.k.ae(2468))));
                    }
                }
                else if (block as TableBlock != null)
                {
                    string_builder.AppendLine(MakeTableBlock(block.ItsTitle, 
                                                 block.ItsHtmlDescription,
                                                 ((TableBlock)block).ItsTableContents));
                }
                else if (block as TextBlock != null)
                {
                    string_builder.AppendLine(MakeTextBlock(block.ItsTitle,
                                                 block.ItsHtmlDescription));
                }
                else if (block as ImageBlock != null)
                {
                    var imagePath = ((ImageBlock)block).ItsImagePath;
                    
                    // An image block with no path is dropped completely, its title and description
                    // included.
                    if (string.IsNullOrEmpty(imagePath)) continue;

                    if (!isPreview)
                    {
                        // The copy comes before the block is added, so a missing image file stops
                        // the whole page from being built.
                        File.Copy(imagePath, filesDirectory + Path.GetFileName(imagePath), true);
                        {
                            string_builder.AppendLine(MakeImageBlock(block.ItsTitle,
                                                         block.ItsHtmlDescription,
                                                         a.k.ae(1856) +
                                                         Path.GetFileName(imagePath)));
                        }
                    }
                    else
                    {
                        string_builder.AppendLine(MakeImageBlock(block.ItsTitle,
                                                     block.ItsHtmlDescription,
                                                     imagePath));
                    }
                }
            }

            // The closing piece ends the body, and the finished text goes back to Generate for
            // writing.
            string_builder.AppendLine(a.k.ae(2477));
            return string_builder.ToString();
        }
    }
}
