/*
 * Rebuilds the report layout from a zip archive. The archive is extracted into a new temporary
 * folder, its template.brt XML is streamed and version-checked, and each ReportBlock element
 * becomes a header, graph, table, text or image control added to the view's table container.
 * CreateReportBlocksFromXml restores a saved report, with the blocks built from their stored XML,
 * and can either replace or append. CreateTemplateBlocksFromXml always replaces the contents and
 * rebuilds graph and table blocks from the matching report views. Both methods detach
 * Panels_PanelChanged while loading and reattach it in finally. Errors are caught and shown in a
 * message box instead of being thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using System.Xml;
using System.Xml.Linq;
using RalnoVan.Settings;
using RalnoVan.View;
using Settings=RalnoVan.Settings.Settings;
using ReportBuilderView = RalnoVan.ReportBuilder.View.ReportBuilderSideBarView;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// ReportBlockFactory decodes a report preview or report template XML containing Report Blocks and instantiates the Report Blocks into a TableContainer.
    /// </summary>
    public static partial class ReportBlockFactory
    {
        /// <summary>
        /// Each entry is resolved against the full target path ending in a separator, and checked
        /// before it is written. An entry whose resolved path does not start with that prefix
        /// (compared case-insensitively) stops the whole extraction with InvalidDataException,
        /// leaving earlier entries already written. For example, with base C:\Temp\abc\, the entry
        /// ..\x.txt resolves to C:\Temp\x.txt and throws. The trailing separator stops a sibling
        /// folder such as C:\Temp\abcd from matching. Existing files are overwritten.
        /// </summary>
        private static void ExtractArchive(string fileName, string targetDirectory)
        {
            string basePath = Path.GetFullPath(targetDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipFile zip = ZipFile.Read(fileName))
            {
                foreach (ZipEntry entry in zip)
                {
                    string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
                    if (!entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                        throw new InvalidDataException("Archive entry lies outside the extraction folder: " + entry.FileName);
                    entry.Extract(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }
        /// <summary>
        /// Instantiates a GraphBlock or TableBlock and adds it to the TableContainer.
        /// </summary>
        /// <param name="rp">The ReportPreview</param>
        /// <param name="fileName">The path of the file.</param>
        /// <param name="isAppend">Whether or not to truncate the TableContainer before adding the new Report Blocks to it.</param>
        public static void CreateReportBlocksFromXml(ReportBuilderView rp, string fileName, bool isAppend)
        {
            try
            {
                // Creat a temporary directory to unzip contents into.
                string UniqueTempDirectory = Settings.Settings.ReportBuilderTempDirectory + Path.GetRandomFileName();
                // The random name gives each load its own folder. The same folder is passed to the
                // block constructors so they can read the extracted files.
                ExtractArchive(fileName, UniqueTempDirectory);

                string XmlPath = UniqueTempDirectory + Path.DirectorySeparatorChar + "template.brt";

                // Skipping comments, whitespace and processing instructions puts the reader
                // directly on elements, which the ReadStartElement calls and the reader.Name loop
                // test rely on.
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                settings.IgnoreProcessingInstructions = true;

                // Suspend UI layout for Performance improvements.
                rp.SuspendLayout();
                rp.ItsTableContainer.SuspendLayout();

                using (var reader = XmlReader.Create(XmlPath, settings))
                {
                    reader.ReadStartElement(Strings.RootNodeName);
                    var versionNode = (XElement)XNode.ReadFrom(reader);

                    // The version text must parse as a UInt16 equal to 1. "2" raises the
                    // incompatibility prompt, and non-numeric text raises Convert's own
                    // FormatException, whose message is shown. "70000" overflows and falls through
                    // to the generic failure message.
                    if (Convert.ToUInt16(versionNode.Value) != 1)
                        throw new FormatException(Strings.TemplateIncompatablePrompt);

                    // The handlers are detached before clearing, so removing old blocks and adding
                    // new ones does not run Panels_PanelChanged once per control. The finally
                    // block then refreshes the layout once.
                    rp.ItsTableContainer.ControlAdded -= rp.Panels_PanelChanged;
                    rp.ItsTableContainer.ControlRemoved -= rp.Panels_PanelChanged;
                    rp.ItsTableContainer.Paint -= rp.Panels_PanelChanged;

                    //If we are not appending to the preview, clear the container of the Previous report.
                    if (isAppend == false)
                        rp.ItsTableContainer.Controls.Clear();
                    reader.ReadStartElement("ReportBlocks");

                    // XNode.ReadFrom consumes the whole element and leaves the reader on the next
                    // sibling. The loop therefore ends when the reader reaches the ReportBlocks
                    // end tag.
                    while (reader.Name == "ReportBlock")
                    {
                        XElement thisBlock = (XElement)XNode.ReadFrom(reader);
                        // The explicit int cast throws if the type attribute is missing, which
                        // ends the load with the generic message. A missing name attribute yields
                        // null.
                        var type = (int)(thisBlock.Attribute("type"));
                        string name = (string)(thisBlock.Attribute("name"));

                        IReportable rep;
                        // rep stays null when no report view has this name, and it is passed on
                        // unchanged to graph and table blocks.
                        rp.ItsReportViews.TryGetValue(name, out rep);

                        switch (type)
                        {
                            case 0:
                                // When appending, a stored header is dropped, so the existing
                                // header and fixed panel count stay in place.
                                if (isAppend == false)
                                {
                                    rp.ItsHeaderBlock = new HeaderBlock(rp, thisBlock, UniqueTempDirectory);
                                    rp.ItsTableContainer.Controls.Add(rp.ItsHeaderBlock);
                                    rp.ItsFixedPanelCount = 1;
                                }
                                break;
                            case 1: //graph block
                                rp.ItsTableContainer.Controls.Add(new GraphBlock(rp, name, rep, thisBlock, UniqueTempDirectory));
                                break;
                            case 2: //table block
                                rp.ItsTableContainer.Controls.Add(new TableBlock(rp, name, rep, thisBlock, UniqueTempDirectory));
                                break;
                            case 3: //text block
                                // The block's name must match a TextPanelType member. Otherwise
                                // Enum.Parse throws, loading stops, and blocks already added
                                // remain in the container.
                                var textType = (TextPanelType)Enum.Parse(typeof(TextPanelType), name);
                                rp.ItsTableContainer.Controls.Add(new TextBlock(rp, name, thisBlock, textType));
                                break;
                            case 4: //image block
                                rp.ItsTableContainer.Controls.Add(new ImageBlock(rp, thisBlock, UniqueTempDirectory));
                                break;
                            default:
                                // Unknown types are skipped. The element has already been
                                // consumed, so the loop moves on to the next one.
                                continue;
                        }
                    }
                    // The first call closes ReportBlocks and the second closes the root element.
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                }
                
                if (isAppend == false)
                {
                    // Recorded only after a successful replacing load; for example, Q1.BRP gives
                    // ".brp". Appending keeps the current file's name and format.
                    rp.ItsCurrentFileFormat = Path.GetExtension(fileName).ToLower();
                    rp.ItsCurrentFileName = fileName;
                }

            }
            catch (FormatException fe)
            {
                // Shows the FormatException's own message, either the incompatibility prompt or
                // Convert's parse error.
                var result = MessageBox.Show(fe.Message, Strings.ErrorOpeningTemplate, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                var result = MessageBox.Show(Strings.TemplateFailedToOpen, Strings.ErrorOpeningTemplate, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                //Resubscribe events
                rp.ItsTableContainer.ControlAdded -= rp.Panels_PanelChanged;
                rp.ItsTableContainer.ControlRemoved -= rp.Panels_PanelChanged;
                rp.ItsTableContainer.Paint -= rp.Panels_PanelChanged;
                // Removing before adding leaves one subscription, whether or not the try block got
                // far enough to detach the handlers.
                rp.ItsTableContainer.ControlAdded += rp.Panels_PanelChanged;
                rp.ItsTableContainer.ControlRemoved += rp.Panels_PanelChanged;
                rp.ItsTableContainer.Paint += rp.Panels_PanelChanged;

                // Resume UI layout.
                rp.ItsTableContainer.ResumeLayout();
                rp.ResumeLayout();
                // Runs once after layout resumes, on both success and failure.
                rp.panels_TableLayoutPanelChanged();
            }
        }

        
        /// <summary>
        /// Walks the same archive and XML layout, but under a ReportBuilderTemplate root, and
        /// always replaces the container's contents. Graph and table blocks are built from the
        /// report view only, not from the stored element. Text blocks start empty apart from their
        /// type. Layout is not suspended here, and the current file name is left unchanged.
        /// </summary>
        public static void CreateTemplateBlocksFromXml(ReportBuilderView rp, string fileName)
        {
            try
            {
                // Creat a temporary directory to unzip contents into.
                string UniqueTempDirectory = Settings.Settings.ReportBuilderTempDirectory + Path.GetRandomFileName();
                ExtractArchive(fileName, UniqueTempDirectory);

                string XmlPath = UniqueTempDirectory + Path.DirectorySeparatorChar + "template.brt";

                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                settings.IgnoreProcessingInstructions = true;

                using (var reader = XmlReader.Create(XmlPath, settings))
                {
                    reader.ReadStartElement("ReportBuilderTemplate");
                    var versionNode = (XElement)XNode.ReadFrom(reader);

                    if (Convert.ToUInt16(versionNode.Value) != 1)
                        throw new FormatException(Strings.TemplateIncompatablePrompt);

                    // The container is cleared before the handlers are detached below, so each
                    // removal here still raises ControlRemoved to Panels_PanelChanged.
                    rp.ItsTableContainer.Controls.Clear();

                    reader.ReadStartElement("ReportBlocks");

                    rp.ItsTableContainer.ControlAdded -= rp.Panels_PanelChanged;
                    rp.ItsTableContainer.ControlRemoved -= rp.Panels_PanelChanged;
                    rp.ItsTableContainer.Paint -= rp.Panels_PanelChanged;

                    while (reader.Name == "ReportBlock")
                    {
                        XElement thisBlock = (XElement)XNode.ReadFrom(reader);
                        var type = (int) (thisBlock.Attribute("type"));
                        string name = (string) (thisBlock.Attribute("name"));

                        IReportable rep;
                        rp.ItsReportViews.TryGetValue(name, out rep);

                        switch (type)
                        {
                            case 0:
                                rp.ItsHeaderBlock = new HeaderBlock(rp, thisBlock, UniqueTempDirectory);
                                rp.ItsTableContainer.Controls.Add(rp.ItsHeaderBlock);
                                rp.ItsFixedPanelCount = 1;
                                break;
                            case 1: //graph block
                                // A graph block is created only when a report view with this name
                                // exists; otherwise it is silently left out.
                                if (rep != null)
                                    rp.ItsTableContainer.Controls.Add(new GraphBlock(rp, rep));
                                break;
                            case 2: //table block
                                if (rep != null)
                                    rp.ItsTableContainer.Controls.Add(new TableBlock(rp, rep));
                                break;
                            case 3: //text block
                                var textType = (TextPanelType) Enum.Parse(typeof (TextPanelType), name);
                                rp.ItsTableContainer.Controls.Add(new TextBlock(rp, textType));
                                break;
                            case 4: //image block
                                rp.ItsTableContainer.Controls.Add(new ImageBlock(rp, thisBlock, UniqueTempDirectory));
                                break;
                            default:
                                continue;
                        }
                    }
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                }
                // The layout refresh runs only when the whole template loaded; failures skip it.
                rp.panels_TableLayoutPanelChanged();
            }
            catch (FormatException fe)
            {
                var result = MessageBox.Show(fe.Message, Strings.ErrorOpeningTemplate, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                var result = MessageBox.Show(Strings.TemplateFailedToOpen, Strings.ErrorOpeningTemplate, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                //Resubscribe events
                rp.ItsTableContainer.ControlAdded -= rp.Panels_PanelChanged;
                rp.ItsTableContainer.ControlRemoved -= rp.Panels_PanelChanged;
                rp.ItsTableContainer.Paint -= rp.Panels_PanelChanged;
                // Same detach-then-attach pattern as the report loader, keeping a single
                // subscription for each event.
                rp.ItsTableContainer.ControlAdded += rp.Panels_PanelChanged;
                rp.ItsTableContainer.ControlRemoved += rp.Panels_PanelChanged;
                rp.ItsTableContainer.Paint += rp.Panels_PanelChanged;
            }
            
        }
    }
}
