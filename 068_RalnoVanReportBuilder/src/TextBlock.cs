/*
 * Builds and persists text-only blocks for the report builder sidebar. The constructors first pick
 * a title and HTML description, from user settings, resources, a saved custom block or an XML
 * element. They then hand these to a TextProperties dialog and show the HTML in a read-only rich
 * text box. When the dialog's OK is pressed, HandleUpdate copies the edited values back and
 * refreshes the view. If save-state is checked, it also writes the block into the shared custom
 * text blocks XML file. A background worker first ensures that file exists, then the completion
 * handler loads, edits and saves it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Ionic.Zip;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;
using ReportBuilderView = RalnoVan.ReportBuilder.View.ReportBuilderSideBarView;
using RalnoVan.ReportBuilder.View;
using RalnoVan.ReportBuilder.Enum;

namespace RalnoVan.ReportBuilder
{
    using Resources = RalnoVan.Settings.Resources;
    /// <summary>
    /// TextBlock class. Used to display text-only sections in the report builder view.
    /// </summary>
    public sealed class 
	       
	TextBlock : AbstractReportBlock {
        private readonly Logger _logger;

        /// <summary>
        /// Constructor
        /// </summary>
        public TextBlock(ReportBuilderView rp, TextPanelType type)
            : base(rp, null, true)
        {
            // ConfigureType must run before the dialog is built, because it sets the title and
            // description that the dialog is seeded with.
            _logger = new Logger(this);
            ItsTextPanelType = type;
            ShowSnapBtn(false);
            ConfigureType();
            // The dialog keeps HandleUpdate as its OK callback and stores the starting description
            // as the editor's default.
            PropertiesDialog = new TextProperties(HandleUpdate, ItsHtmlDescription)
            {
                ItsTitle = ItsTitle
            };

            DescriptionRichTextBox = new HtmlRichTextBox
            {
                Dock = DockStyle.Fill,
                BackColor = Color.LightGray,
                ScrollBars = RichTextBoxScrollBars.None,
                ReadOnly = true,
                BorderStyle = BorderStyle.None
            };

            // Handle double clicked
            DescriptionRichTextBox.DoubleClick += EditPropertiesButton_Click;

            // Fixes overlapping highlighted text issue
            if (ItsHtmlDescription != null)
            {
                // After the HTML is loaded, the caret moves to position 0 and the box scrolls to
                // it, so the block opens at the top of the text.
                DescriptionRichTextBox.AddHTML(ItsHtmlDescription);
                DescriptionRichTextBox.SelectionStart = 0;
                DescriptionRichTextBox.ScrollToCaret();
            }

            // If I don't load the RBTF every time, you start seeing underlining that is caused by the 
            // RBTF header. Loading it on the fly prevents that.
            thumbnailPanel.Controls.Add(DescriptionRichTextBox);
        }

        /// <summary>
        /// Chains with TextPanelType.Custom, so ConfigureType falls to its default case and the
        /// description starts as an empty string. It is then replaced by the saved block's
        /// description.
        /// </summary>
        public TextBlock(ReportBuilderView rp, CustomTextBlock block) : this(rp, TextPanelType.Custom)
        {
            ItsTitle = PropertiesDialog.ItsTitle = block.ItsTitle;
            ItsCustomTextBlock = block;
            ItsHtmlDescription = ItsCustomTextBlock.ItsDescription;
            DescriptionRichTextBox.AddHTML(ItsHtmlDescription);
            PropertiesDialog.SetDefaultDescription(ItsHtmlDescription);
            // Checks the dialog's save-state box, so pressing OK writes edits back to this block's
            // entry in the custom text blocks file unless the user unchecks it.
            PropertiesDialog.ItsIsSaveState = true;
            DescriptionRichTextBox.SelectionStart = 0;
            DescriptionRichTextBox.ScrollToCaret();
        }
        
        /// <summary>
        /// Constructor. 
        /// </summary>    	
        public TextBlock(ReportBuilderView rp, string baseName, XElement xElement, TextPanelType type) : this(rp, type)
        {
            // Reads the title and description child elements under the same names that WriteXml
            // writes, so a saved block loads back with its text.
            LoadXmlElement(xElement);
        }
        
        #region Properties

        /// <summary>
        /// Set when the block is built from a CustomTextBlock, or on the first save from
        /// WriteChangesToFile. It is then used to find this block's entry by id.
        /// </summary>
        public CustomTextBlock ItsCustomTextBlock { get; private set; }
        private HtmlRichTextBox DescriptionRichTextBox { get; set; }

        public override string ItsHtmlDescription { get; set; }

        private TextProperties PropertiesDialog { get; set; }

        public TextPanelType ItsTextPanelType { get; private set; }

        #endregion

        /// <summary>
        /// Shows a dialog that lets the user edit the title and text panel data.
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        public bool OpenPropertEditDialog()
		{
            // any data we're saving is being handled by the TextProperties class
			return PropertiesDialog.ShowDialog() == DialogResult.OK;
		}
		
		/// <summary>
		/// Write this Text Block as Xml to the given XmlTextWriter.
		/// </summary>
        public override void WriteTemplateXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
		{
            // The template form records only the "29" attribute and the panel type. It has no
            // title or description, so a block loaded from it keeps whatever ConfigureType picked.
            writer.WriteStartElement(g.ns3729);
                writer.WriteAttributeString(g.ns3740, "29");
                writer.WriteAttributeString(g.ns3752, ItsTextPanelType.ToString());
            writer.WriteEndElement();			
		}

        /// <summary>
        /// Like the template form, but it adds the title and HTML description as child elements,
        /// which LoadXmlElement reads back.
        /// </summary>
        public override void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
        {
            writer.WriteStartElement(g.ns3729);
                writer.WriteAttributeString(g.ns3740, "29");
                writer.WriteAttributeString(g.ns3752, ItsTextPanelType.ToString());
                writer.WriteElementString(g.ns3761, ItsTitle);
                writer.WriteElementString(g.ns3772, ItsHtmlDescription);
            writer.WriteEndElement();
        }

        protected override void EditPropertiesButton_Click(object sender, EventArgs e)
        {
            // Saving is driven from the dialog's OK handler through HandleUpdate, so the result is
            // not needed here.
            var result = PropertiesDialog.ShowDialog();

            // don't need to do anything else, properties class handles data saving
        }

        private void CheckForCustomTextBlocksFile()
        {
            var settings = new XmlWriterSettings
            {
                Indent = true
            };
            // XmlWriter.Create with a path creates or overwrites the file, leaving just an empty
            // root element that the save code can append entries to.
            using (var writer = XmlWriter.Create(ReportBuilderView.CustomTextBlocksFile, settings))
            {
                // Begin writing - this will create the file
                writer.WriteStartElement(g.ns7888);

                writer.WriteEndElement();
            }
        }
        
        private void ConfigureType()
        {   
	           string text;
            // A user description from settings wins unless it is exactly String.Empty. For
            // example, TwoFourGhz with an empty setting uses the resource default and the title
            // "2.4 GHz Bands". Custom and any other type get an empty description and keep their
            // current title.
            switch (ItsTextPanelType)
            {
                case TextPanelType.SpectrumAnalyzerOverview:
                    text = Settings.Settings.SpectrumAnalysisOverviewUserDescription == String.Empty ?
                        Resources.SpectrumAnalysisOverviewDefaultDescription : Settings.Settings.SpectrumAnalysisOverviewUserDescription;
                    ItsTitle = "Source Summary";
                    break;
                case TextPanelType.TwoFourGhz:
                    text = Settings.Settings.TwoFourGhzOverviewUserDescription == String.Empty ?
                        Resources.TwoFourGhzOverviewDefaultDescription : Settings.Settings.TwoFourGhzOverviewUserDescription;
                    ItsTitle = "2.4 GHz Bands";
                    break;
                case TextPanelType.FiveGhz:
                    text = Settings.Settings.FiveGhzOverviewUserDescription == String.Empty ?
                        Resources.FiveGhzOverviewDefaultDescription : Settings.Settings.FiveGhzOverviewUserDescription;
                    ItsTitle = "5.x GHz Bands";
                    break;
                default: {
                    text = "";
                } break;
            }
            
            ItsHtmlDescription = text;
        }

        private void LoadXmlElement(XElement element)
        {
            // Casting a missing XElement to string gives null, so an absent title or description
            // element leaves that value null.
            ItsTitle = PropertiesDialog.ItsTitle = (string)element.Element(g.ns3761);
            ItsHtmlDescription = (string)element.Element(g.ns3772);

            PropertiesDialog.SetDefaultDescription(ItsHtmlDescription);
            // Clears the text that the chained constructor already loaded, so only the XML
            // description is shown.
            DescriptionRichTextBox.Clear();
            DescriptionRichTextBox.AddHTML(ItsHtmlDescription);
            DescriptionRichTextBox.SelectionStart = 0;
            DescriptionRichTextBox.ScrollToCaret();
        }

        private void WriteChangesToFile(string newTitle, string newDescription)
        {
            var doc = new XmlDocument { XmlResolver = null };
            var worker = new BackgroundWorker();
            // DoWork only makes sure the file exists. All XML reading and writing happens in the
            // completed handler.
            worker.DoWork += customTextBlock;
            
            worker.RunWorkerCompleted +=
                delegate(object sender, RunWorkerCompletedEventArgs e) {
                    // If the worker failed, nothing is saved and no error is reported.
                    Exception workerException = e.Error;
                    if (workerException != null)
                        return;

                    // A zero-length file, as created by customTextBlock, fails to parse with an
                    // XmlException. It is then rewritten with an empty root and loaded again.
                    try {
                        doc.Load(ReportBuilderView.CustomTextBlocksFile);
                    } catch(XmlException xe) {
                        _logger.Warn(xe.ToString());

                        CheckForCustomTextBlocksFile();
                        // Load uses the path variable from the constructor 
                        doc.Load(ReportBuilderView.CustomTextBlocksFile);
                    } catch (Exception fileReadException) {
                        _logger.Warn("Failed to load ReportBuilder Custom Text Block config from file.", fileReadException);
                        return;
                    }
                    XmlNode mainNode = doc.SelectSingleNode(g.ns7888);

                    // Save current state to file
                    int id = ++ItsReportBuilderView.ItsCustomTextBlockCurrentId;

                	XmlNode matchingId_g = null;
                	// An existing block is looked up by its id. A block without one gets a new
                	// CustomTextBlock under the freshly incremented id.
                	if(ItsCustomTextBlock != null) matchingId_g = mainNode.SelectSingleNode(string.Format(g.ns11056, ItsCustomTextBlock.ItsId));
                            		else ItsCustomTextBlock = new CustomTextBlock(id, newTitle, newDescription);
                	if(matchingId_g != null)
                	{
                		// Child indexes 1 and 2 rely on the id, title, description order that the
                		// branch below uses when it creates entries.
                		matchingId_g.ChildNodes[1].InnerText = newTitle;
                		matchingId_g.ChildNodes[2].InnerText = newDescription;
					}
					else
                	{
    				    // Builds a new entry whose children are id, title and description, in that
    				    // order, from ItsCustomTextBlock's fields.
    				    var newIdElement = doc.CreateElement(g.ns11855);
        	            newIdElement.AppendChild(doc.CreateTextNode(ItsCustomTextBlock.ItsId.ToString()));

        	            var newTitleElement = doc.CreateElement(g.ns3761);
        	            newTitleElement.AppendChild(doc.CreateTextNode(ItsCustomTextBlock.ItsTitle));
        	            var newDescriptionElement = doc.CreateElement(g.ns3772);
        	            newDescriptionElement.AppendChild(doc.CreateTextNode(ItsCustomTextBlock.ItsDescription));

        	            var newChildElement = doc.CreateElement(g.ns11860);
        	            newChildElement.AppendChild(newIdElement);
        	            newChildElement.AppendChild(newTitleElement);
        	            newChildElement.AppendChild(newDescriptionElement);

        	            mainNode.AppendChild(newChildElement);
        	        }

                    // The custom block menu is rebuilt only after the file is saved, so it reads
                    // the new entry.
                    doc.Save(ReportBuilderView.CustomTextBlocksFile);
                    // repopulate menu when saving 
                    ItsReportBuilderView.PopulateCustomTextBlocks();
                };
            worker.RunWorkerAsync();
            worker.Dispose();
        }

        #region Callback Functions

        /// <summary>
        /// Invoked by TextProperties after OK has already copied the edited values into the
        /// dialog's properties.
        /// </summary>
        private void HandleUpdate(bool isSaveState)
        {
            ItsHtmlDescription = PropertiesDialog.ItsHtmlDescription;
            // The display is refreshed from the dialog's RTF, while the HTML is what WriteXml and
            // the custom blocks file store.
            DescriptionRichTextBox.Rtf = PropertiesDialog.ItsRtfDescription;
            ItsTitle = PropertiesDialog.ItsTitle;

            ItsReportBuilderView.HandleAutoRefresh();
            
            // Saves current state if text box is configured for this feature 
            if (isSaveState)
                WriteChangesToFile(ItsTitle, ItsHtmlDescription);
        }
        #endregion 

        /// <summary>
        /// Runs on the worker thread and is registered with ThreadRegistry while it runs.
        /// </summary>
        private static void customTextBlock(object _, DoWorkEventArgs __)
        {
            ThreadRegistry.Instance.AddThread();

            // doesn't actually write since no changes are made, but this way we'll make sure that the file's created.
            if (!File.Exists(ReportBuilderView.CustomTextBlocksFile))
            {
                // Closes the stream at once so the completed handler can open the file.
                File.Create(ReportBuilderView.CustomTextBlocksFile).Close();
            }   
            
            ThreadRegistry.Instance.RemoveThread();
        }
    }
}
