/*
 * Holds a report table as a jagged string array of rows, plus a thumbnail image. A block is built
 * in one of two ways. It can come from an IReportable view, copying its name, hash, base name and
 * save time and then resolving against the workspace to fetch the table and thumbnail. Or it can
 * be rebuilt from an XElement and an output directory. WriteXml stores the thumbnail in the zip
 * and writes the table as base64 of BinaryFormatter output; SetFromElement reverses each step.
 * Every formatter comes from CreateFormatter, whose binder admits only string, string[] and
 * string[][].
 */
using System;
using System.Linq;
using System.Drawing;
using System.Xml.Linq;
using RalnoVan.ReportBuilder.Interface;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Ionic.Zip;

namespace RalnoVan.ReportBuilder.ViewModel
{
    /// <summary>
    /// Represents a report table
    /// </summary>
    public partial class TableReportBlockViewModel : AbstractReportBlockViewModel
    {
        string[][] itsTableContents;
        Image itsThumbnailImage;

        /// <summary>
        /// Contents of the table, where itsTableContents[i] represents columns of row i
        /// </summary>
        public string[][] ItsTableContents
        {
            get { return itsTableContents; }
            private set { itsTableContents = value; }
        }

        /// <summary>
        /// Image that graphically represents of a part of a report - e.g. data table, graph, or image
        /// </summary>
        public System.Drawing.Image ItsThumbnailImage
        {
            get { return itsThumbnailImage; }
            set { itsThumbnailImage = value; }
        }

        /// <summary>
        /// Constructor for the report table
        /// </summary>
        /// <param name="itsBaseView">Current view that is capable of generating @itsTableContents</param>
        public TableReportBlockViewModel(IReportable itsBaseView)
        {
            this.BaseName = itsBaseView.GetReportData().basename;
            this.Name = itsBaseView.GetReportData().namestring;
            this.DataHash = itsBaseView.GetReportData().datahash;
            DataSaveTimestamp = itsBaseView.GetReportData().data_save_time;
            // ResolveReportable looks the view up by Name, so it must run after Name is copied
            // above.
            ResolveReportable();
        }

        public TableReportBlockViewModel(string baseName, XElement x, string outputDirectory)
        {
            Name = baseName;
            BaseName = baseName;
            // The separator is appended so the relative image path from the XML can be
            // concatenated directly.
            SetFromElement(x, outputDirectory + System.IO.Path.DirectorySeparatorChar);
        }

        public override void WriteXml(XmlWriter writer, ZipFile zip, string imagesOutputDir)
        {
            byte[] tableData = null;
            string path = null;
            string imageName = string.Empty;

            // Without a thumbnail, no file is added and the recorded image path ends in "/" with
            // an empty name.
            if (ItsThumbnailImage != null)
            {
                imageName = Util.GetDateStamp();
                path = string.Format("{0}{1}{2}", Path.GetTempPath(), Path.DirectorySeparatorChar, imageName);
                ItsThumbnailImage.Save(path);
                zip.AddFile(path, imagesOutputDir);
            }

            writer.WriteStartElement(Constants.TableBlockEl);
            writer.WriteElementString(Constants.BlockTypeEl, Constants.TableBlockType);
            writer.WriteElementString(Constants.TableNameEl, Name);
            writer.WriteElementString(Constants.TableDataHashEl, DataHash);
            writer.WriteElementString(Constants.TableBaseNameEl, BaseName);

            // This goes through the same formatter setup as reading, so these bytes pass the
            // binder when SetFromElement loads them.
            tableData = SerializeTableContents();
            writer.WriteStartElement(Constants.TableContentsEl);
            // The raw bytes become base64 text inside the element, and Convert.FromBase64String
            // decodes them on load.
            writer.WriteBase64(tableData, 0, tableData.Length);
            writer.WriteEndElement();

            writer.WriteElementString(Constants.TableImageDirEl, string.Format("{0}/{1}", imagesOutputDir, imageName));

            writer.WriteEndElement();
        }

        internal override void ResolveReportable()
        {
            IReportable itsBaseView;
            // If the workspace has no reportable under this Name, the contents and thumbnail are
            // left unchanged.
            if (!ReportBuilderWorkspaceViewModel.Instance.TryGetReportable(Name, out itsBaseView))
            {
                return;
            }

            // The view is asked for an image at thumbnail size, and that image is then downscaled
            // again to the same bounds.
            Image itsPossibleImage = itsBaseView.GetReportImage(ThumbnailWidth, ThumbnailHeight);
            Name = itsBaseView.GetReportData().namestring;
            ItsTableContents = itsBaseView.GetReportData().dat;
            this.ItsThumbnailImage = Util.DownScaleImage(ThumbnailWidth, ThumbnailHeight, itsPossibleImage);
            // RefreshThumbnail runs only after the new thumbnail has been assigned.
            RefreshThumbnail();
        }

        internal override void CopyToClipboard()
        {
            System.Windows.Forms.Clipboard.SetText(Util.TableToText(ItsTableContents));
            OnCopiedToClipboard();
        }

        private string[][] DeSerializeTableContents(byte[] rawdata)
        {
            using (
                var stream = new MemoryStream(rawdata))
            {
                // The cast expects a string[][] at the root; if the stream names any other type,
                // the binder throws a SerializationException first.
                return (string[][]) CreateFormatter().Deserialize(stream);
            }
        }

        private byte[] SerializeTableContents()
        {
            byte[] rawdata = null;
            using (MemoryStream output = new MemoryStream())
            {
                CreateFormatter().Serialize(output, this.ItsTableContents);
                output.Flush();
                rawdata = output.ToArray();
            }
            return rawdata;
        }

        /// <summary>
        /// Serialization and deserialization both obtain their formatter here, so each one carries
        /// the restricting binder.
        /// </summary>
        private static BinaryFormatter CreateFormatter()
        {
            return new BinaryFormatter { Binder = new TableContentsBinder() };
        }

        private void SetFromElement(XElement element, string outputDirectory)
        {
            Name = element.Element(Constants.TableNameEl).Value;
            DataHash = element.Element(Constants.TableDataHashEl).Value;

            XElement contents = element.Element(Constants.TableContentsEl);
            // When the contents element is missing, ItsTableContents keeps its current value,
            // which is null for a block built from XML.
            if (contents != null)
            {
                ItsTableContents = DeSerializeTableContents(Convert.FromBase64String(contents.Value));
            }

            // get image
            string image = outputDirectory + element.Element(Constants.TableImageDirEl).Value;
            // Image.FromFile throws when the path does not name an existing image file, so it is
            // called only when such a file is present.
            if (File.Exists(image))
            {
                ItsThumbnailImage = Image.FromFile(image);
            }
        }

        /// <summary>
        /// BinaryFormatter asks this binder to resolve each type named in the stream. Only string,
        /// string[] and string[][] are returned; any other name throws, which aborts the
        /// deserialization.
        /// </summary>
        private sealed class TableContentsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null for an unresolvable name, and null matches none of the
                // three allowed types, so such a name reaches the throw.
                Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                if (type == typeof(string[][]) || type == typeof(string[]) || type == typeof(string))
                {
                    return type;
                }
                throw new SerializationException("Unexpected type in table contents: " + typeName);
            }
        }
    }
}
