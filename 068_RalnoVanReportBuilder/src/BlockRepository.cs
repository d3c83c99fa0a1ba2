using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// The user's saved custom text blocks, read from the file the custom block store writes
    /// (CustomBlockController: a BlockList of CustomBlock elements, each with Id, Title and
    /// Description children in that order).
    /// </summary>
    public static class BlockRepository
    {
        internal static string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "RPBuilderCustomBlocks", "RPBuilderData.xml");

        /// <summary>
        /// The saved blocks in file order; none while there is no file.
        /// </summary>
        public static List<CustomTextBlock> GetCustomBlocks()
        {
            if (!File.Exists(FilePath))
                return new List<CustomTextBlock>();

            return XDocument.Load(FilePath).Root.Elements("CustomBlock")
                .Select(element => element.Elements().ToList())
                .Select(children => new CustomTextBlock(
                    int.Parse(children[0].Value, CultureInfo.InvariantCulture), children[1].Value, children[2].Value))
                .ToList();
        }

        /// <summary>
        /// Removes the block with the given block's id from the file.
        /// </summary>
        public static void DeleteBlock(CustomTextBlock block)
        {
            if (block == null || !File.Exists(FilePath))
                return;

            XDocument document = XDocument.Load(FilePath);
            document.Root.Elements("CustomBlock")
                .Where(element => element.Elements().First().Value == block.ItsId.ToString(CultureInfo.InvariantCulture))
                .Remove();
            document.Save(FilePath);
        }
    }
}
