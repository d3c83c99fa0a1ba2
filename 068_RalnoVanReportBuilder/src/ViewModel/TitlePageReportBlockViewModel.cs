namespace RalnoVan.ReportBuilder.ViewModel
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using Ionic.Zip;
    using RalnoVan.Infrastructure.Extensions;
    using RalnoVan.ReportBuilder.Implementation;

    /// <summary>
    /// The ViewModel for the title page report block
    /// </summary>
    public partial class TitlePageReportBlockViewModel : AbstractReportBlockViewModel
    {
        /// <summary>
        /// The original image associated with this report block
        /// </summary>
        private Image itsOriginalImage = null;
        /// <summary>
        /// The thumbnail image associated with this report block
        /// </summary>
        private Image itsThumbnailImage = null;
        /// <summary>
        /// The prepared by text associated with this report block.
        /// </summary>
        private string itsPreparedByText = null;
        /// <summary>
        /// The prepared for text associated with this report block
        /// </summary>
        private string itsPreparedForText = null;
        /// <summary>
        /// The title of this report
        /// </summary>
        private string itsReportTitle = null;
        /// <summary>
        /// The site info text associated with this report block.
        /// </summary>
        private string itsSiteInfoText = null;
        /// <summary>
        /// The date text associated with this report block.
        /// </summary>
        private DateTime itsDate;

        #region getters/setters
        /// <summary>
        /// Gets or sets the image associated with this report block.
        /// </summary>
        /// <value>The image that is associated with this report block.</value>
        public Image ItsOriginalImage { get => itsOriginalImage; set => itsOriginalImage = value; }
        /// <summary>
        /// Gets or sets the thumbnail image associated with this report block.
        /// </summary>
        /// <value>The thumbnail image associated with this report block.</value>
        public Image ItsThumbnailImage { get => itsThumbnailImage; set => itsThumbnailImage = value; }
        /// <summary>
        /// Gets or sets the text that goes the Prepared By placement in the title page report block.
        /// </summary>
        /// <value>The text that goes the Prepared By placement in the title page report block.</value>
        public string ItsPreparedByText { get => itsPreparedByText; set => itsPreparedByText = value; }
        /// <summary>
        /// Gets or sets the text that goes in the Prepared For placement in the title page report block.
        /// </summary>
        /// <value>The text that goes in the Prepared For placement in the title page report block.</value>
        public string ItsPreparedForText { get => itsPreparedForText; set => itsPreparedForText = value; }
        /// <summary>
        /// Gets or sets the title displayed on a report from this report block.
        /// </summary>
        /// <value>The title displayed on a report from this report block.</value>
        public string ItsReportTitle { get => itsReportTitle; set => itsReportTitle = value; }
        /// <summary>
        /// Gets or sets the text that goes in the Site of Interest placement in the title page report block.
        /// </summary>
        /// <value>Gets or sets the text that goes in the Site of Interest placement in the title page report block.</value>
        public string ItsSiteInfoText { get => itsSiteInfoText; set => itsSiteInfoText = value; }
        /// <summary>
        /// Gets or sets the text that goes in the dates placement in the title page report block
        /// </summary>
        /// <value> Gets or sets thehe text that goes in the dates placement in the title page report block</value>
        public DateTime ItsDate { get => itsDate; set => itsDate = value; }
        #endregion

        #region constructors/destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:TitlePageReportBlockViewModel"/>
        /// </summary>
        public TitlePageReportBlockViewModel() : base()
        {
            // The page name is fixed. The title starts from the global report name header and can
            // be edited afterwards.
            this.ReportBlockName = ReportBuilder.Properties.PageNames.TitlePage;
            this.ItsReportTitle = GlobalSttgReportNameHeader.ReportName;

            // The logo comes from the saved settings path. If that file is missing, the page has
            // no logo and no thumbnail.
            string logoPath = ReportBuilder.Properties.Settings.Default.CompanyLogoPath;
            if (File.Exists(logoPath))
            {
                this.SetImage(ImageHelper.TryCreateImageFromFilePath(logoPath));
            }

            this.ItsPreparedByText = ReportBuilder.Properties.Settings.Default.PreparedBy;
            // New pages default to the moment they were created.
            this.ItsDate = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TitlePageReportBlockViewModel" /> class from an existing xml element.
        /// </summary>
        /// <param name="x">The title page report block element that has the saved information for title page report block </param>
        /// <param name="outputDirectory">The output directory we are creating a new project in.</param>
        public TitlePageReportBlockViewModel(XElement x, string outputDirectory) : base()
        {
            this.ReportBlockName = ReportBuilder.Properties.PageNames.TitlePage;
            // This date is kept only when the saved element has no date node. Unlike the default
            // constructor, the title, logo and prepared-by text stay null unless the element
            // supplies them.
            this.ItsDate = DateTime.Now;
            // Saved image paths are relative, so the separator lets PopulateStuff join them by
            // plain concatenation, e.g. "C:\proj" + "\" + "img\name".
            this.PopulateStuff(x, outputDirectory + Path.DirectorySeparatorChar);
        }

        #endregion
        #region image helpers
        /// <summary>
        /// Sets the image associated with this title page report block view model.
        /// </summary>
        /// <param name="original">The original image we wish to set this title page report block view model to</param>
        public void SetImage(Image original)
        {
            this.ItsOriginalImage = original;
            // SetImage keeps the thumbnail in step with the original. Assigning ItsOriginalImage
            // directly does not.
            this.ItsThumbnailImage = ImageHelper.CreateThumbnail(this.ItsThumbnailWidth, this.ItsThumbnailHeight, this.ItsOriginalImage);
        }
        #endregion

        /// <summary>
        /// Writes the title page report block view model as an XML object to the input writer
        /// This writes all of the information necessary to recreate this title page report block
        /// bock view model object.
        /// </summary>
        /// <param name="writer">The XmlWriter that we are writing to</param>
        /// <param name="zip">the zip file that we will write the logo image to</param>
        /// <param name="imagesOutputDir">The images directory that is stored as the prefix of the logo image name</param>
        public override void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
        {
            // A random name stops saved images from colliding in the temp folder and in the zip.
            // It is drawn even when there is no logo to save.
            string imageNameOnSave = Path.GetRandomFileName();

            //Writing start element
            writer.WriteStartElement(SessionTags.SESSION_REPORT_BLOCK_INFO_NODE);
            // Both attributes carry the title-page tag. A graph block writes its source graph name
            // as the base name instead.
            writer.WriteAttributeString(SessionTags.SESSION_REPORT_BLOCK_TYPE_NODE, SessionTags.SESSION_REPORT_TITLE_PAGE);
            writer.WriteAttributeString(SessionTags.SESSION_REPORT_BLOCK_BASE_NAME_NODE, SessionTags.SESSION_REPORT_TITLE_PAGE);
            writer.WriteElementString(SessionTags.SESSION_REPORT_NAME_NODE, this.ItsReportTitle);

            //if its null, there is no image associated, so don't export the image.
            if (this.ItsOriginalImage != null)
            {
                // This temp images directory is not created here. It must already exist or Save
                // fails.
                string tempImageSave = Path.GetTempPath() + SessionTags.SESSION_TEMP_FOLDER + Path.DirectorySeparatorChar + ReportBuilder.Properties.ResourceSessionData.ImagesFolder + Path.DirectorySeparatorChar + imageNameOnSave;
                this.ItsOriginalImage.Save(tempImageSave);
                // The entry goes into the zip's images folder, while the XML records
                // imagesOutputDir plus the name. Loading only finds the logo if those two prefixes
                // resolve to the same place.
                zip.AddFile(tempImageSave, ReportBuilder.Properties.ResourceSessionData.ImagesFolder);
                writer.WriteElementString(SessionTags.SESSION_COMPANY_IMAGE_FILE_NODE, imagesOutputDir + imageNameOnSave);
            }
            else
            {
                // An empty path is still written so the node is present. PopulateStuff skips blank
                // paths, so the page loads without a logo.
                writer.WriteElementString(SessionTags.SESSION_COMPANY_IMAGE_FILE_NODE, "");
            }

            writer.WriteElementString(SessionTags.SESSION_TP_PREPARED_BY_NODE_NODE, this.ItsPreparedByText);
            writer.WriteElementString(SessionTags.SESSION_TP_PREPARED_FOR_NODE_NODE, this.ItsPreparedForText);
            writer.WriteElementString(SessionTags.SESSION_SITE_INFO_NODE, this.ItsSiteInfoText);
            // Writing and parsing the date both follow the current culture's default format, so
            // change them together.
            writer.WriteElementString(SessionTags.SESSION_DATE_INFO_NODE, this.ItsDate.ToString());

            //End element
            writer.WriteEndElement();
        }

        /// <summary>
        /// populates this title page report block view model
        /// </summary>
        /// <param name="element">XElement representing output for this title page report block</param>
        /// <param name="directory">Directory where logo is saved</param>
        private void PopulateStuff(XElement element, string directory)
        {
            //check values of each child node, to see if we have information in there
            foreach (XElement inner in element.Descendants())
            {
                // Descendants walks every nested element, not just direct children, and names
                // match case-insensitively. Unknown nodes are ignored, missing nodes leave current
                // values, and a repeated node overwrites the earlier one.
                string nodeName = inner.Name.ToString();

                if (nodeName.EqualsIgnoreCase(SessionTags.SESSION_REPORT_NAME_NODE))
                {
                    // Casting an element yields its text. An empty element gives an empty string,
                    // not null.
                    this.ItsReportTitle = (string)inner;
                }
                else if (nodeName.EqualsIgnoreCase(SessionTags.SESSION_TP_PREPARED_FOR_NODE_NODE))
                {
                    this.ItsPreparedForText = (string)inner;
                }
                else if (nodeName.EqualsIgnoreCase(SessionTags.SESSION_SITE_INFO_NODE))
                {
                    this.ItsSiteInfoText = (string)inner;
                }
                else if (nodeName.EqualsIgnoreCase(SessionTags.SESSION_TP_PREPARED_BY_NODE_NODE))
                {
                    this.ItsPreparedByText = (string)inner;
                }
                else if (nodeName.EqualsIgnoreCase(SessionTags.SESSION_DATE_INFO_NODE))
                {
                    // A date this culture cannot read is tried in the invariant format; failing
                    // both, the page keeps its date and the rest of the nodes are still read.
                    DateTime parsedDate;
                    if (DateTime.TryParse((string)inner, out parsedDate) || DateTime.TryParse((string)inner, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
                    {
                        this.ItsDate = parsedDate;
                    }
                }
                else if (nodeName.EqualsIgnoreCase(SessionTags.SESSION_COMPANY_IMAGE_FILE_NODE))
                {
                    string imagePath = (string)inner;
                    // The blank path written when there is no logo ends here, with no image set.
                    if (!imagePath.IsNullOrWhiteSpace())
                    {
                        //imagePath is path to image saved in the session folder, directory is the proj folder we're loading from
                        string newImagePath = $"{directory}{imagePath}";
                        // A path listed in the XML but absent on disk is ignored, and the page
                        // keeps no logo.
                        if (File.Exists(newImagePath))
                        {
                            this.SetImage(ImageHelper.TryCreateImageFromFilePath(newImagePath));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases the original image associated with this title page report block.
        /// </summary>
        internal override void DisposeImages()
        {
            // Only the original is released here. The thumbnail is not touched.
            if (this.ItsOriginalImage == null)
            {
                GC.Collect();
                return;
            }

            // Call this only once the block will no longer be saved or drawn. The reference stays
            // set after Dispose.
            this.ItsOriginalImage.Dispose();
        }
    }
}
