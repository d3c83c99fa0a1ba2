/*
 * Defines a report block that holds a table snapshot taken from a reportable view: a jagged string
 * array of cell contents plus a thumbnail image, along with an editable title and HTML
 * description. A block is built either live from a view, by taking a snapshot at once, or from
 * saved report XML, where the contents come back from base64 binary data and the thumbnail from an
 * image file under the report directory. WriteXml stores the contents with BinaryFormatter and
 * saves the thumbnail to the temp directory, then adds it to the zip archive. ImportXml reads them
 * back through a binder that accepts only string, string[] and string[][]. Edits made in the
 * TextProperties dialog reach the block through the apply callback, which then asks the side bar
 * view to refresh.
 */
namespace RalnoVan.ReportBuilder
{
    using RalnoVan.Settings;
    using RalnoVan.View;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;
    using ReportBuilderView = RalnoVan.ReportBuilder.View.ReportBuilderSideBarView;
    using Utilities = RalnoVan.ReportBuilder.ImageUtilities;

    public sealed class TableBlock : AbstractReportBlock
    {
        /// <summary>
        /// Snapshots are requested at half this size, 600 by 300.
        /// </summary>
        private static readonly Size IMAGE_SIZE = new Size(1200, 600);
        private static readonly Size THUMBNAIL_SIZE = new Size(316, 100);

        private string itsHtmlDescription;
        private TextProperties editPropertiesPanel;
        private string[][] itsTableContents;

        /// <summary>
        /// Resnap runs before the properties panel exists, so it must not touch
        /// editPropertiesPanel.
        /// </summary>
        public TableBlock(ReportBuilderView rp, IReportable itsBaseView) : base(rp, itsBaseView,  true)
        {
            Resnap();
            ItsTitle = itsBaseView.ItsReportData.ItsName;
            ItsHtmlDescription = ItsBaseView.ItsReportData.ItsUserDescription;
            editPropertiesPanel = new TextProperties(OnApplyBtnClick, ItsHtmlDescription) { ItsTitle = itsBaseView.ItsReportData.ItsName };
            editPropertiesPanel.SetDefaultDescriptionCallbacks(OnResnapBtnClick, defaultHtmlDescriptionCallback);
        }

        public TableBlock(ReportBuilderView rp, string title, IReportable itsBaseView, XElement x, string outputDirectory)
            : base(rp, itsBaseView, true)
        {
            ItsTitle = title;
            editPropertiesPanel = new TextProperties(OnApplyBtnClick, "") { ItsTitle = ItsTitle };
            // The separator is appended so that the stored relative thumbnail path joins onto the
            // directory.
            ImportXml(x, outputDirectory + Path.DirectorySeparatorChar);
            editPropertiesPanel.SetDefaultDescription(ItsHtmlDescription);

            // A block loaded without a source view cannot be re-snapped, so the snap button is
            // hidden and the resnap callbacks are never wired.
            if (ItsBaseView == null)
            {
                ShowSnapBtn(false);
                return;
            }
            
            editPropertiesPanel.SetDefaultDescriptionCallbacks(OnResnapBtnClick, defaultHtmlDescriptionCallback);
        }

        public override string ItsHtmlDescription
        {
            get { return itsHtmlDescription; }
            set { itsHtmlDescription = value; }
        }

        private TextProperties EditPropertiesPanel
        {
            get { return editPropertiesPanel; }
            set { editPropertiesPanel = value; }
        }

        public string[][] ItsTableContents
        {
            get { return itsTableContents; }
            private set { itsTableContents = value; }
        }

        public Image ItsThumbnailImage
        {
            get { return thumbnailPanel.BackgroundImage; }
            set { thumbnailPanel.BackgroundImage = value; }
        }

        /// <summary>
        /// A template entry records only the block type and source view name, with no contents or
        /// image.
        /// </summary>
        public override void WriteTemplateXml(XmlWriter writer, Ionic.Zip.ZipFile zip, string imagesOutputDir)
        {
            writer.WriteStartElement("Block");
            writer.WriteAttributeString("type", "Table");
            writer.WriteAttributeString("name", ItsBaseView.ItsReportData.ItsName);
            writer.WriteEndElement();
        }

        public override void WriteXml(XmlWriter writer, Ionic.Zip.ZipFile zip, string imagesOutputDir)
        {
            writer.WriteStartElement("Block");
            writer.WriteAttributeString("type", "Table");
            writer.WriteAttributeString("name", ItsBaseView.ItsReportData.ItsName);
            writer.WriteElementString("ItsTitle", ItsTitle);
            writer.WriteElementString("ItsHtmlDescription", ItsHtmlDescription);
            // The XML element name ItsChartPointContents is kept as is, because ImportXml reads
            // the same name back.
            byte[] data = SerializeContents();
            writer.WriteStartElement("ItsChartPointContents");
            writer.WriteBase64(data, 0, data.Length);
            writer.WriteEndElement();
            // A random file name keeps thumbnails from several blocks in one archive from
            // overwriting each other.
            string fileName = Path.GetRandomFileName();
            writer.WriteElementString("ItsThumbnailPath", imagesOutputDir + fileName);
            // The image has to exist on disk in the temp directory before zip.AddFile can pick it
            // up under /Images.
            thumbnailPanel.BackgroundImage.Save(Settings.ReportBuilderTempDirectory + fileName);
            Ionic.Zip.ZipEntry zipEntry = zip.AddFile(Settings.ReportBuilderTempDirectory + fileName, "/Images");           
            writer.WriteEndElement();
        }

        protected override void EditPropertiesButton_Click(object sender, EventArgs e)
        {
            DialogResult result = EditPropertiesPanel.ShowDialog();
        }

        protected override void Resnap()
        {
            if (ItsBaseView == null)
            {
                return;
            }
            // For example, IMAGE_SIZE 1200 by 600 gives a requested snapshot of 600 by 300.
            Image snapshot = ItsBaseView.GetCurrentViewSnapshotForReport(ColorSchemes.Instance.ItsDisplayScheme, IMAGE_SIZE.Width / 2, IMAGE_SIZE.Height / 2);

            ItsTableContents = ItsBaseView.ItsReportData.ItsTableContents;
            // Only a snapshot that comes back at exactly the requested 600 by 300 is scaled down
            // to the 316 by 100 thumbnail; a snapshot of any other size is shown as returned.
            if (snapshot.Size.Width == IMAGE_SIZE.Width / 2 && snapshot.Size.Height == IMAGE_SIZE.Height / 2)
            {
                ItsThumbnailImage = Utilities.ScaleImage(THUMBNAIL_SIZE.Width, THUMBNAIL_SIZE.Height, snapshot);
            }
            else
            {
                ItsThumbnailImage = snapshot;
            }
            Invalidate();
            base.Resnap();
        }

        private string defaultHtmlDescriptionCallback()
        {
            return ItsDefaultDescription;
        }

        private string[][] Deserialize(byte[] data)
        {
            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // With the binder set, any serialized type other than the three string types makes
                // deserialization throw a SerializationException.
                binaryFormatter.Binder = new TableContentsBinder();
                return (string[][])binaryFormatter.Deserialize(memoryStream);
            }
        }

        private byte[] SerializeContents()
        {
            byte[] realData;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, ItsTableContents);
                memoryStream.Flush();
                // The data is read from the stream's internal buffer rather than copied out with
                // ToArray.
                realData = memoryStream.GetBuffer();
            }
            return realData;
        }

        private void ImportXml(XElement x, string imagesOutputDir)
        {
            // The imported title goes to both the block and the dialog, so the dialog opens with
            // the saved value.
            ItsTitle = EditPropertiesPanel.ItsTitle = (string)x.Element("ItsTitle");

            ItsHtmlDescription = (string)x.Element("ItsHtmlDescription");

            XElement el = x.Element("ItsChartPointContents");
            // With no contents element, ItsTableContents stays unset.
            if (el != null)
            {
                ItsTableContents = Deserialize(Convert.FromBase64String(el.Value));
            }
            // Both paths are made absolute, so "..", separators and the like are resolved before
            // the prefix check compares them.
            string baseDir = Path.GetFullPath(imagesOutputDir);
            string thumbPath = Path.GetFullPath(imagesOutputDir + (string)x.Element("ItsThumbnailPath"));
            // The comparison ignores case; a thumbnail path that does not start with the full
            // report directory throws InvalidDataException before any file is opened.
            if (!thumbPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Thumbnail path lies outside the report directory.");
            }
            thumbnailPanel.BackgroundImage = Image.FromFile(thumbPath);
        }

        private void OnResnapBtnClick(string htmlDescription)
        {
            // The edited description is sent back to the source view; this callback is wired only
            // when the block has a base view.
            ItsBaseView.UpdateReportDescription(htmlDescription);
        }

        /// <summary>
        /// The result flag is not read: title and description are always copied from the dialog
        /// before the side bar view is asked to refresh.
        /// </summary>
        private void OnApplyBtnClick(bool result)
        {
            ItsHtmlDescription = EditPropertiesPanel.ItsHtmlDescription;
            ItsTitle = EditPropertiesPanel.ItsTitle;
            ItsReportBuilderView.HandleAutoRefresh();
        }

        private sealed class TableContentsBinder : SerializationBinder
        {
            /// <summary>
            /// Only the type name is checked and the assembly name is ignored; each of the three
            /// string types maps to itself.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string[][]).FullName)
                {
                    return typeof(string[][]);
                }
                if (typeName == typeof(string[]).FullName)
                {
                    return typeof(string[]);
                }
                if (typeName == typeof(string).FullName)
                {
                    return typeof(string);
                }
                throw new SerializationException("Unexpected type in table contents: " + typeName);
            }
        }
    }
}
