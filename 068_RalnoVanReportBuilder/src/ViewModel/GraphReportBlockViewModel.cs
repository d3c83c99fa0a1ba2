namespace RalnoVan.ReportBuilder.ViewModel
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using Ionic.Zip;
    using RalnoVan.ReportBuilder.Implementation;
    using RalnoVan.ReportBuilder.Interface;
    using RalnoVan.ReportBuilder.View;



    /// <summary>
    /// The ViewModel for the Graph report block
    /// </summary>
    public sealed partial class GraphReportBlockViewModel : AbstractReportBlockViewModel
    {
        /// <summary>
        /// The image associated with this Graph report block.
        /// </summary>
        private Image itsThumbnailImage = null;
        /// <summary>
        /// The raw image associated with this Graph report block.
        /// </summary>
        private Image itsOriginalImage = null;
        /// <summary>
        /// The raw image size
        /// </summary>
        private Size itsReportImageSize;

        #region getters/setters
        /// <summary>
        /// Gets or sets the thumbnail image associated with this Graph report block.
        /// </summary>
        /// <value>The thumbnail image associated with this report block.</value>
        public Image ItsThumbnailImage { get => itsThumbnailImage; set => itsThumbnailImage = value; }
        /// <summary>
        /// Gets or sets the raw image associated with this Graph report block that is void 
        /// of the animation image that accompanies it.
        /// </summary>
        /// <value>The raw image associated with this report block </value>
        public Image ItsOriginalImage { get => itsOriginalImage; set => itsOriginalImage = value; }
        /// <summary>
        /// Gets or sets the size of the image associated with this Graph report block
        /// </summary>
        /// <value>The size of the report image</value>
        public Size ItsReportImageSize { get => itsReportImageSize; set => itsReportImageSize = value; }
        #endregion
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="T:GraphReportBlockViewModel"/> class.
        /// </summary>
        /// <param name="baseView">The report graph we are making a Graph report block view model out of</param>
        public GraphReportBlockViewModel(IReportable baseView) : base()
        {
            this.BaseName = baseView.ItsReportData.ItsBaseName;
            this.ReportBlockName = baseView.ItsReportData.ItsTitle;
            this.ItsReportHeader = baseView.ItsReportData.ItsTitle;
            this.ItsReportDescription = baseView.ItsReportData.ItsUserDescription;
            // This is a starting size taken from the thumbnail settings. UpdateReportImage
            // replaces it when the graph renders an image.
            this.ItsReportImageSize = new Size(ReportBuilder.Properties.Settings.Default.ThumbnailWidth, ReportBuilder.Properties.Settings.Default.ThumbnailHeight);
            // This does nothing if BaseName is not in graphDict. Otherwise it may replace the name
            // set above with CustomName, falling back to DefaultName.
            this.UpdateReportImage();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphReportBlockViewModel" /> class by means of an existing
        /// xml elment
        /// </summary>
        /// <param name="baseName">The name of the graph this report block was made from</param>
        /// <param name="x">X The saved GraphReportBlockViewModel element </param>
        /// <param name="outputDirectory">The output directory that we are creating this Graph report block view model object.</param>
        public GraphReportBlockViewModel(string baseName, XElement x, string outputDirectory) : base()
        {
            // PopulateStuff overwrites this from the name node and leaves it null if that node is
            // missing.
            this.ReportBlockName = baseName;
            this.BaseName = baseName;

            // The images are read from disk, not re-rendered. UpdateReportImage is not called
            // here.
            this.PopulateStuff(x, outputDirectory + Path.DirectorySeparatorChar);
        }

        #endregion;
        #region helpers
        /// <summary>
        /// Populates all the xml elements associated with the Graph report block view model
        /// </summary>
        /// <param name="element">XML element associated with the Graph report block view model</param>
        /// <param name="directory">Directory that we are creating this Graph report block view model object</param>
        private void PopulateStuff(XElement element, string directory)
        {
            this.ReportBlockName = ((string)element.Element(SessionTags.SESSION_REPORT_BLOCK_NAME_NODE));

            //header
            this.ItsReportHeader = ((string)element.Element(SessionTags.SESSION_REPORT_BLOCK_HEADER_NODE));

            // When the block was saved without an image, the stored path is just the images
            // directory. This then resolves to a folder, so File.Exists below is false.
            string imagePath = $"{directory}{(string)element.Element(SessionTags.SESSION_REPORT_BLOCK_RAW_IMAGE)}";

            // Width and height nodes are required. A missing node throws ArgumentNullException and
            // non-integer text throws FormatException.
            ItsReportImageSize = new Size((int)element.Element(SessionTags.SESSION_REPORT_BLOCK_WIDTH_NODE), (int)element.Element(SessionTags.SESSION_REPORT_BLOCK_HEIGHT_NODE));

            string thumbnailPath = directory + ((string)element.Element(SessionTags.SESSION_REPORT_BLOCK_THUMBNAIL_IMAGE_NODE));

            //Get the report image
            if (File.Exists(imagePath))
            {
                this.ItsOriginalImage = ImageHelper.TryCreateImageFromFilePath(imagePath);
            }

            //get the thumbnail image
            if (File.Exists(thumbnailPath))
            {
                // The thumbnail is taken as saved, not rebuilt from the original.
                this.ItsThumbnailImage = ImageHelper.TryCreateImageFromFilePath(thumbnailPath);
            }
        }
        #endregion
        #region overrides
        /// <summary>
        /// Writes the Graph report block view model to an XML document so it can be saved
        /// in a project file.
        /// </summary>
        /// <param name="writer">The XML writer object </param>
        /// <param name="zip">The zip file we will write the report block to </param>
        /// <param name="imagesOutputDir">The images directory inside the zip file</param>
        public override void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
        {
            // This stays empty when there is no image, so the XML path is only the directory and
            // the loader finds no file.
            string imageName = string.Empty;

            if (this.ItsOriginalImage != null)
            {
                //Writing report image to zip
                imageName = Path.GetRandomFileName();
                // Temp files go straight into the session temp folder, not the images subfolder
                // the title page uses. The zip entry goes under imagesOutputDir, matching the path
                // written below.
                string imageKey = $"{Path.GetTempPath()}{SessionTags.SESSION_TEMP_FOLDER}{Path.DirectorySeparatorChar}{imageName}";
                this.ItsOriginalImage.Save(imageKey);
                zip.AddFile(imageKey, imagesOutputDir);
            }

            string thumbnailName = string.Empty;
            if (this.ItsThumbnailImage != null)
            {
                //Writing thumbnail image to zip
                thumbnailName = $"{SessionTags.SESSION_THUMBNAIL_PREFIX}{Path.GetRandomFileName()}";
                string thumbnailKey = $"{Path.GetTempPath()}{SessionTags.SESSION_TEMP_FOLDER}{Path.DirectorySeparatorChar}{thumbnailName}";
                this.ItsThumbnailImage.Save(thumbnailKey);
                zip.AddFile(thumbnailKey, imagesOutputDir);
            }

            //write xml
            writer.WriteStartElement(SessionTags.SESSION_REPORT_BLOCK_INFO_NODE);
            writer.WriteAttributeString(SessionTags.SESSION_REPORT_BLOCK_TYPE_NODE, SessionTags.SESSION_REPORT_GRAPH);
            // BaseName is the key UpdateReportImage looks up in graphDict, so it is saved apart
            // from the editable block name.
            writer.WriteAttributeString(SessionTags.SESSION_REPORT_BLOCK_BASE_NAME_NODE, this.BaseName);
            writer.WriteElementString(SessionTags.SESSION_REPORT_BLOCK_NAME_NODE, this.ReportBlockName);
            writer.WriteElementString(SessionTags.SESSION_REPORT_BLOCK_HEADER_NODE, this.ItsReportHeader);
            writer.WriteElementString(SessionTags.SESSION_REPORT_BLOCK_RAW_IMAGE, $"{imagesOutputDir}{imageName}");
            writer.WriteElementString(SessionTags.SESSION_REPORT_BLOCK_WIDTH_NODE, ItsReportImageSize.Width.ToString());
            writer.WriteElementString(SessionTags.SESSION_REPORT_BLOCK_HEIGHT_NODE, ItsReportImageSize.Height.ToString());
            writer.WriteElementString(SessionTags.SESSION_REPORT_BLOCK_THUMBNAIL_IMAGE_NODE, $"{imagesOutputDir}{thumbnailName}");
            writer.WriteEndElement();
        }
        #endregion
        #region event handlers
        /// <summary>
        /// Renders the report image again from the graph this report block was made from
        /// and updates the name, thumbnail and size of this <see cref="GraphReportBlockViewModel"/>
        /// </summary>
        internal override void UpdateReportImage()
        {
            IReportable baseView;
            // If the source graph is gone, the image, name and size stay as they are and no update
            // is raised.
            if (!GlobalSttgReportableDict.graphDict.TryGetValue(this.BaseName, out baseView))
            {
                return;
            }

            this.ItsOriginalImage = baseView.CreateReportImage(ReportBuilderSideBarView.DEFAULT_IMAGE_SIZE.Width, ReportBuilderSideBarView.DEFAULT_IMAGE_SIZE.Height);
            // This falls back only when CustomName is null. An empty custom name is kept.
            this.ReportBlockName = baseView.ItsReportData.ItsTitle ?? baseView.ItsReportData.ItsBaseName;

            // If rendering returns null, the thumbnail and size keep their previous values while
            // the original is now null.
            if (this.ItsOriginalImage != null)
            {
                this.ItsThumbnailImage = ImageHelper.CreateThumbnail(this.ItsThumbnailWidth, this.ItsThumbnailHeight, this.ItsOriginalImage);
                this.ItsReportImageSize = ImageHelper.GetScaledSize(ReportBuilderSideBarView.DEFAULT_IMAGE_SIZE, this.ItsOriginalImage.Size);
            }

            // This is raised even when no image was rendered.
            this.OnReportBlockUpdated();
        }
        #endregion

        /// <summary>
        /// Releases the report image associated with this Graph report block.
        /// </summary>
        internal override void DisposeImages()
        {
            // As on the title page, only the original is released and the reference stays set
            // after Dispose.
            if (ItsOriginalImage is null)
            {
                GC.Collect();
            }
            else
            {
                ItsOriginalImage.Dispose();
            }
        }
    }
}
