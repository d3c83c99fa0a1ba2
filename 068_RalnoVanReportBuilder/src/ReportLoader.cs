using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Implementation;
using RalnoVan.ReportBuilder.View;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Reads a report project (the zip <see cref="ReportSerializer.Save" /> writes) back into its blocks, each made
    /// by its view model's XML constructor, and shows them in the side bar.
    /// </summary>
    public static class ReportLoader
    {
        /// <summary>
        /// Opens the file as the report (its blocks replace the shown ones), or with <paramref name="isAppend" />
        /// adds its blocks after the shown ones.
        /// </summary>
        public static void LoadReport(ReportBuilderSideBarView sideBar, string fileName, bool isAppend)
        {
            List<AbstractReportBlockViewModel> blocks = ReadBlocks(fileName);
            if (isAppend)
                sideBar.AddBlocks(blocks);
            else
                sideBar.LoadReportWithBlocks(blocks);
        }

        /// <summary>
        /// The blocks in the order they were saved. The archive is unpacked into a folder of its own under the
        /// temp folder, where the blocks find their images. An element of no known block adds nothing.
        /// </summary>
        public static List<AbstractReportBlockViewModel> ReadBlocks(string fileName)
        {
            string folder = Path.Combine(Path.GetTempPath(), SessionTags.SESSION_TEMP_FOLDER, Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            using (ZipFile zip = ZipFile.Read(fileName))
            {
                foreach (ZipEntry entry in zip)
                {
                    string entryPath = Path.GetFullPath(Path.Combine(folder, entry.FileName));
                    if (!entryPath.StartsWith(Path.GetFullPath(folder) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                        throw new InvalidDataException("Archive entry lies outside the extraction folder: " + entry.FileName);
                    entry.Extract(folder, ExtractExistingFileAction.OverwriteSilently);
                }
            }

            XElement root = XDocument.Load(Path.Combine(folder, ReportArchiveWriter.entryFolderName)).Root;
            List<AbstractReportBlockViewModel> blocks = new List<AbstractReportBlockViewModel>();
            XElement list = root?.Elements().FirstOrDefault();
            if (list == null)
                return blocks;

            foreach (XElement element in list.Elements())
            {
                AbstractReportBlockViewModel block = ReadBlock(element, folder);
                if (block != null)
                    blocks.Add(block);
            }
            return blocks;
        }

        static AbstractReportBlockViewModel ReadBlock(XElement element, string folder)
        {
            string name = element.Name.LocalName;
            if (name == SessionTags.SESSION_REPORT_BLOCK_INFO_NODE)
            {
                string type = (string)element.Attribute(SessionTags.SESSION_REPORT_BLOCK_TYPE_NODE);
                if (type == SessionTags.SESSION_REPORT_TITLE_PAGE)
                    return new TitlePageReportBlockViewModel(element, folder);
                if (type == SessionTags.SESSION_REPORT_GRAPH)
                    return new GraphReportBlockViewModel(
                        (string)element.Attribute(SessionTags.SESSION_REPORT_BLOCK_BASE_NAME_NODE), element, folder);
                return null;
            }
            if (name == Constants.TableBlockEl)
                return new TableReportBlockViewModel((string)element.Element(Constants.TableBaseNameEl), element, folder);
            if (name == Constants.ImageBlockEl)
                return new ImageReportBlockViewModel(element, folder);
            if (name == IDictionary.ReportRow)
                return new TextReportBlockViewModel(element,
                    (TextPanelType)System.Enum.Parse(typeof(TextPanelType), (string)element.Attribute(IDictionary.TextPanelType)));
            if (name == EmbeddedResourceTable.LookupString(12653))
                return new PageBreakViewModel();
            return null;
        }
    }
}
