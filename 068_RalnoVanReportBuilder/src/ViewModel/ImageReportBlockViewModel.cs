/*
 * Holds one image block of a report: the original picture, a downscaled thumbnail and a display
 * size scaled to fit the sidebar's default image size. A block starts either empty, named "Image",
 * or from an XElement read back from an output directory. SetImage is the single place where all
 * three image values are derived together. WriteXml saves the original to a temp file named by a
 * date stamp, adds it to the zip under imagesOutputDir and records "imagesOutputDir/name" in the
 * XML. SetFromElement later prefixes that recorded path with the output directory to reload it.
 */
using System.Xml.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Ionic.Zip;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public partial class ImageReportBlockViewModel : AbstractReportBlockViewModel
    {
        private System.Drawing.Image itsOriginalImage;
        private System.Drawing.Size _itsReportImageSize;
        private System.Drawing.Image itsThumbnailImage;


        public System.Drawing.Image ItsOriginalImage{
            get { return this.itsOriginalImage; }
            private set{ this.itsOriginalImage = value; }
        }
        public System.Drawing.Size ItsReportImageSize
        {
            get { return this._itsReportImageSize; }
            set { this._itsReportImageSize = value; }
        }
        public System.Drawing.Image ItsThumbnailImage
        {
            get { return this.itsThumbnailImage; }
            private set { this.itsThumbnailImage = value; }
        }

        public ImageReportBlockViewModel()
        {
            Name = "Image";
        }

        /// <summary>
        /// A directory separator is appended here so that the relative path stored in the
        /// image-directory element can be concatenated directly in SetFromElement.
        /// </summary>
        public ImageReportBlockViewModel(XElement x, string outputDirectory)
        {
            SetFromElement(x, outputDirectory + System.IO.Path.DirectorySeparatorChar);
        }

        public override void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
        {
            string path = null;
            string imageName = string.Empty;

            // With no image, nothing is added to the zip and imageName stays empty, so the
            // recorded path is just imagesOutputDir followed by "/".
            if (ItsOriginalImage != null)
            {
                imageName = Util.GetDateStamp();
                path = string.Format("{0}{1}{2}", Path.GetTempPath(), Path.DirectorySeparatorChar, imageName);
                ItsOriginalImage.Save(path);
                zip.AddFile(path, imagesOutputDir);
            }

            writer.WriteStartElement(Constants.ImageBlockEl);
            writer.WriteElementString(Constants.BlockTypeEl, Constants.ImageBlockType);
            writer.WriteElementString(Constants.ImageNameEl, Constants.ImageBlockName);
            writer.WriteElementString(Constants.DataHashEl, DataHash);
            writer.WriteElementString(Constants.BaseNameEl, BaseName);
            // The path recorded here matches where the zip entry was placed, and it is read back
            // relative to the output directory.
            writer.WriteElementString(Constants.ImageDirectoryEl, string.Format("{0}/{1}", imagesOutputDir, imageName));
            
            writer.WriteEndElement();
        }

        private void SetFromElement(XElement x, string outputDirectory)
        {
            Name = x.Element(Constants.ImageNameEl).Value;
            DataHash = x.Element(Constants.DataHashEl).Value;
            string imagePath = string.Format("{0}{1}", outputDirectory, x.Element(Constants.ImageDirectoryEl).Value);
            // If the file is absent, SetImage is skipped and the original image, thumbnail and
            // report size keep their current values.
            if (File.Exists(imagePath))
            {
                SetImage(System.Drawing.Image.FromFile(imagePath));
            }
        }

        public void SetImage(System.Drawing.Image original)
        {
            ItsOriginalImage = original;
            // The thumbnail and report size both derive from the original, which must be non-null
            // because its Size is read.
            ItsThumbnailImage = Util.DownScaleImage(ThumbnailWidth, ThumbnailHeight, ItsOriginalImage);
            ItsReportImageSize = Util.ScaleToFit(RalnoVan.ReportBuilder.View.ReportBuilderSideBarView.DEFAULT_IMAGE_SIZE, ItsOriginalImage.Size);
        }

        internal override void CopyToClipboard()
        {
            // With no image, the clipboard is cleared rather than left holding earlier content.
            if (ItsOriginalImage == null)
            {
                System.Windows.Forms.Clipboard.Clear();
                return;
            }
            System.Windows.Forms.Clipboard.SetImage(ItsOriginalImage);
        }
    }
}
