/*
 * Unpacks a zipped report archive into a new temporary folder, reads its XML description and
 * rebuilds the report builder's panel of blocks from it. Both methods do the same steps in order:
 * extract, check that the version element is 1, detach the container's add, remove and paint
 * handlers, and build a block for each element from its numeric type. They reattach the handlers
 * in finally. The template loader replaces all blocks and adds graph and table blocks only for
 * views the builder already has. The report loader can append, and it passes each block the saved
 * element and the extracted files. Errors appear in a message box and are not thrown to the
 * caller.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Drawing;
using System.Data.SQLite;
using ManagedWifi;
using System.Xml.Serialization;
using System.IO;
using Ionic.Zip;

namespace RalnoVan.Report
{
    public static class ReportBlockFactory
    {
        /// <summary>
        /// Loads a template: existing blocks are cleared and graph and table blocks are bound only
        /// to views already present in rp.MyReportViews, so saved block content is not passed to
        /// them.
        /// </summary>
        public static void CreateTemplateBlocksFromXml(ReportBuilderView rp, string fileName)
        {
            try
            {
                #region "Get the path of the zip archive then read the zip directory and create an unzipped copy in the temporary directory...."
                // The random name gives each load its own extraction folder, so files from an
                // earlier load cannot mix with this archive's files.
                string blockWorkingTempDir = Path.GetTempPath() + Path.GetRandomFileName();
                using (ZipFile zip = ZipFile.Read(fileName))
                {
                    zip.ExtractAll(blockWorkingTempDir, ExtractExistingFileAction.OverwriteSilently);
                }
                #endregion

                #region "Load the XML as an Xml Document and create based on the categories the Object IReportable entries..."
                // The XML file is expected at the root of the extracted archive under the name
                // held in DCs.reportXml.
                string xmlFileLocation = blockWorkingTempDir + Path.DirectorySeparatorChar + DCs.reportXml;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;                      //<< Ignore comments. Allows us to add comments to files for proc info 
                settings.IgnoreWhitespace = true;                  //<< Ignore insignificant whitespace...
                settings.IgnoreProcessingInstructions = true; //<< Ignore process information...
                // With comments, whitespace and processing instructions skipped, the reader rests
                // directly on element nodes, which the reader.Name checks below depend on.
                using (XmlReader reader = XmlReader.Create(xmlFileLocation, settings))
                {
                    #region "read the Document element and error trap read the version...."
                    reader.ReadStartElement(DCs.mainElementName);
                    // XNode.ReadFrom reads the whole first child (the version element) and moves
                    // the reader past it. Non-numeric text makes Convert throw FormatException,
                    // whose own message is then shown. A value above 65535 throws
                    // OverflowException instead and falls to the general catch.
                    XElement e = (XElement)XNode.ReadFrom(reader);
                    ushort version = Convert.ToUInt16(e.Value);
                    if (version != 1)
                    {
                        throw new FormatException(DCs.errorReportXmlFormat);
                    }

                    rp.MyTableContainer.Controls.Clear();
                    #endregion

                    #region "Read the body of the report object model xml...."
                    reader.ReadStartElement(DCs.reportXmlBodyElement);
                    // Handlers are detached so that adding each block does not run the container's
                    // add/remove and paint logic. AdjustConrols does the layout once after
                    // loading.
                    rp.MyTableContainer.ControlAdded -= rp.MyTableContainer_ControlAddedOrRemoved;
                    rp.MyTableContainer.ControlRemoved -= rp.MyTableContainer_ControlAddedOrRemoved;
                    rp.MyTableContainer.Paint -= rp.MyTableContainer_Paint;

                    // Each ReadFrom consumes one whole block element. The loop stops at the first
                    // node with a different name, which is normally the body's end tag.
                    while (reader.Name == DCs.reportXmlRootElement)
                    {
                        e = (XElement)XNode.ReadFrom(reader);
                        // The explicit int conversion throws if the type attribute is missing or
                        // not numeric. That exception ends up in the general catch.
                        int vt = (int)e.Attribute(DCs.blockType);
                        string cn = (string)e.Attribute(DCs.className);
                        IReportable ireportable;
                        // When the class name is not a known view, TryGetValue leaves ireportable
                        // null. The graph and table cases below then add nothing.
                        bool b = rp.MyReportViews.TryGetValue(cn, out ireportable);
                        // Type values outside 0 to 4 match no case, so the element is consumed and
                        // skipped without adding a block.
                        switch (vt)
                        {
                            case 0: //BlockType.Header:
                                rp.MyHeaderBlock = new HeaderBlock(rp, e, blockWorkingTempDir);
                                rp.MyTableContainer.Controls.Add(rp.MyHeaderBlock);
                                // A header counts as one fixed panel at the start of the
                                // container.
                                rp.MyFixedPanelCount = 1;
                                break;
                            case 1: //BlockType.Graph:
                                if (ireportable != null)
                                {
                                    rp.MyTableContainer.Controls.Add(new GraphBlock(rp, ireportable));
                                }
                                break;
                            case 2: //BlockType.Table:
                                if (ireportable != null)
                                {
                                    rp.MyTableContainer.Controls.Add(new TableBlock(rp, ireportable));
                                }
                                break;
                            case 3: //BlockType.Text:
                                // For text blocks the class name attribute holds a TextPanelType
                                // member name. Enum.Parse throws ArgumentException for an unknown
                                // name, which the general catch handles.
                                TextPanelType tp = (TextPanelType)System.Enum.Parse(typeof(TextPanelType), cn);
                                rp.MyTableContainer.Controls.Add(new TextBlock(rp, tp));
                                break;
                            case 4: //BlockType.Image:
                                rp.MyTableContainer.Controls.Add(new ImageBlock(rp, e, blockWorkingTempDir));
                                break;
                        }
                    }

                    // The first call closes the body element and the second closes the document
                    // element. Unexpected content here throws XmlException.
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                    #endregion
                }
                #endregion
                // Runs only when loading succeeded, since it is inside the try.
                rp.AdjustConrols();

            }
            catch (FormatException xmlExcep)
            {
                // The dialog is the only result of a failure. The method then returns normally and
                // leaves whatever blocks were already added.
                DialogResult whatButton = MessageBox.Show(xmlExcep.Message, DCs.generalErrorTitle,
                                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception fileExcep)
            {
                DialogResult whatButton = MessageBox.Show(DCs.errorFileTitle, DCs.generalErrorTitle,
                                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                #region "Reinstate the event handlers...."

                // Removing first keeps each handler attached exactly once. This holds whether or
                // not the try got far enough to detach them, because removing a handler that is
                // not attached does nothing.
                rp.MyTableContainer.ControlAdded -= rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.ControlRemoved -= rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.Paint -= rp.MyTableContainer_Paint;
                rp.MyTableContainer.ControlAdded += rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.ControlRemoved += rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.Paint += rp.MyTableContainer_Paint;

                #endregion
            }
        }

        /// <summary>
        /// Loads a saved report. With isAppend true, the current blocks, header and save path are
        /// kept and the file's blocks are added after them.
        /// </summary>
        public static void CreateReportBlocksFromXml(ReportBuilderView rp, string fileName, bool isAppend)
        {
            try
            {
                #region "Get the path of the zip archive then read the zip directory and create an unzipped copy in the temporary directory...."
                string blockWorkingTempDir = Path.GetTempPath() + Path.GetRandomFileName();
                using (ZipFile zip = ZipFile.Read(fileName))
                {
                    zip.ExtractAll(blockWorkingTempDir, ExtractExistingFileAction.OverwriteSilently);
                }
                #endregion

                #region "Load the XML as an Xml Document and create based on the categories the Object IReportable entries..."
                string xmlFileLocation = blockWorkingTempDir + Path.DirectorySeparatorChar + DCs.reportXml;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;                      //<< Ignore comments. Allows us to add comments to files for proc info 
                settings.IgnoreWhitespace = true;                  //<< Ignore insignificant whitespace...
                settings.IgnoreProcessingInstructions = true; //<< Ignore process information...

                // Layout is suspended for the whole load, so the many Add calls do not each
                // relayout. The matching ResumeLayout calls are in finally.
                rp.SuspendLayout();
                rp.MyTableContainer.SuspendLayout();
                using (XmlReader reader = XmlReader.Create(xmlFileLocation, settings)) //<< work within scope of proc and then destroy memory etc...
                {

                    #region "read the Document element and error trap read the version...."
                    reader.ReadStartElement(DCs.mainElementName);
                    XElement e = (XElement)XNode.ReadFrom(reader);
                    // Same version rule as the template loader, but a wrong version reports the
                    // message in DCs.version.
                    ushort version = Convert.ToUInt16(e.Value);
                    if (version != 1)
                    {
                        throw new FormatException(DCs.version);
                    }

                    rp.MyTableContainer.ControlAdded -= rp.MyTableContainer_ControlAddedOrRemoved;
                    rp.MyTableContainer.ControlRemoved -= rp.MyTableContainer_ControlAddedOrRemoved;
                    rp.MyTableContainer.Paint -= rp.MyTableContainer_Paint;
                    if (!isAppend)
                    {
                        // Only a full load replaces existing content. An append adds to whatever
                        // the container already holds.
                        rp.MyTableContainer.Controls.Clear();
                    }
                    #endregion

                    #region "Read the body of the report object model xml...."
                    reader.ReadStartElement(DCs.reportXmlBodyElement);
                    while (reader.Name == DCs.reportXmlRootElement)
                    {
                        e = (XElement)XNode.ReadFrom(reader);
                        int vt = (int)e.Attribute(DCs.blockType);
                        string cn = (string)e.Attribute(DCs.className);
                        IReportable ireportable;
                        bool b = rp.MyReportViews.TryGetValue(cn, out ireportable);
                        switch (vt)
                        {
                            case 0: //BlockType.Header:
                                if (isAppend)
                                {
                                    // When appending, the file's header is skipped, so the
                                    // container keeps a single header and MyFixedPanelCount is
                                    // left unchanged.
                                    break;
                                }
                                rp.MyHeaderBlock = new HeaderBlock(rp, e, blockWorkingTempDir); 
                                rp.MyTableContainer.Controls.Add(rp.MyHeaderBlock);
                                rp.MyFixedPanelCount = 1;
                                break;
                            case 1: //BlockType.Graph:
                                // Unlike the template path, the block is added even when
                                // ireportable is null. The class name, the saved element and the
                                // extraction folder go with it so the block can restore its saved
                                // state.
                                rp.MyTableContainer.Controls.Add(new GraphBlock(rp, cn, ireportable, e, blockWorkingTempDir));
                                break;
                            case 2: //BlockType.Table:
                                rp.MyTableContainer.Controls.Add(new TableBlock(rp, cn, ireportable, e, blockWorkingTempDir));
                                break;
                            case 3: //BlockType.Text:
                                TextPanelType tp = (TextPanelType)System.Enum.Parse(typeof(TextPanelType), cn);
                                rp.MyTableContainer.Controls.Add(new TextBlock(rp, cn, e, tp));
                                break;
                            case 4: //BlockType.Image:
                                rp.MyTableContainer.Controls.Add(new ImageBlock(rp, e, blockWorkingTempDir));
                                break;
                        }
                    }

                    reader.ReadEndElement();
                    reader.ReadEndElement();
                    #endregion
                }
                #endregion
                // An append does not change the save target, so later saves still go to the report
                // that was opened first.
                if (!isAppend)
                {
                    // Only the extension is lowercased, for example "Q1.RPT" gives ".rpt". The
                    // full path is stored as given.
                    rp.MyReportExtension = Path.GetExtension(fileName).ToLower();
                    rp.MyReportSavePath = fileName;
                }
            }
            catch (FormatException xmlExcep)
            {
                DialogResult whatButton = MessageBox.Show(xmlExcep.Message, DCs.generalErrorTitle,
                                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception fileExcep)
            {
                DialogResult whatButton = MessageBox.Show(DCs.errorFileTitle, DCs.generalErrorTitle,
                                                             MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                #region "Reinstate the event handlers...."

                rp.MyTableContainer.ControlAdded -= rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.ControlRemoved -= rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.Paint -= rp.MyTableContainer_Paint;
                rp.MyTableContainer.ControlAdded += rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.ControlRemoved += rp.MyTableContainer_ControlAddedOrRemoved;
                rp.MyTableContainer.Paint += rp.MyTableContainer_Paint;
                // Resuming here restores layout after every outcome, including a failed read.
                rp.MyTableContainer.ResumeLayout();
                rp.ResumeLayout();
                // Called in finally, so the layout is adjusted even after an error, using whatever
                // blocks were added before it.
                rp.AdjustConrols();
                #endregion
            }
        }

    }
}
