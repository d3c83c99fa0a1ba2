/*
 * Keeps user-defined text blocks in an XML file under the machine-wide application data folder and
 * mirrors them in a static in-memory list. LoadCustomTextBlocks reads every CustomBlock element
 * into ItsCustomTextBlocks and records the last Id it read. SaveCustomBlock either updates the
 * element whose Id matches the view model's block or appends a new one numbered from that recorded
 * Id, then writes the file and reloads the list. DeleteCustomBlock removes a matching element from
 * the file only. All state is static and shared, and new Ids continue from the last loaded Id, so
 * a load should run before the first new block is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;

using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    public static class CustomBlockController
    {
        private static readonly string ItsRpBuilderCustomBlocksFilePath;
        private static readonly string ItsRpBuilderDataFilePath;
        /// <summary>
        /// Id of the last CustomBlock element read by LoadCustomTextBlocks, in document order;
        /// SaveCustomBlock increments it to number a new block. It stays 0 until a load finds at
        /// least one block.
        /// </summary>
        private static int ItsLargestID;
        private static IEventAggregator itsEventAggregator;
        private static List<CustomTextBlock> itsCustomTextBlocks;


        /// <summary>
        /// Builds the data file path once: the common application data folder, then the
        /// RPBuilderCustomBlocks folder with a trailing separator, then RPBuilderData.xml.
        /// </summary>
        static CustomBlockController()
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            char directorySeparatorChar = Path.DirectorySeparatorChar;
            CustomBlockController.ItsRpBuilderCustomBlocksFilePath = folderPath + directorySeparatorChar.ToString() + "RPBuilderCustomBlocks" + Path.DirectorySeparatorChar.ToString();
            CustomBlockController.ItsRpBuilderDataFilePath = CustomBlockController.ItsRpBuilderCustomBlocksFilePath + "RPBuilderData.xml";
        }

        public static IEventAggregator ItsEventAggregator
        {
            get
            {
                return itsEventAggregator;
            }
            set
            {
                itsEventAggregator = value;
            }
        }

        public static List<CustomTextBlock> ItsCustomTextBlocks
        {
            get
            {
                return itsCustomTextBlocks;
            }
            set
            {
                itsCustomTextBlocks = value;
            }
        }

        public static void LoadCustomTextBlocks()
        {
            // The list is created on first use so callers can enumerate it even when no file
            // exists yet.
            if (CustomBlockController.ItsCustomTextBlocks == null)
            {
                CustomBlockController.ItsCustomTextBlocks = new List<CustomTextBlock>();
            }
            // With no file, the existing list is returned untouched rather than cleared.
            if (!File.Exists(CustomBlockController.ItsRpBuilderDataFilePath))
            {
                return;
            }

            // Cleared before parsing, so if a later element fails to parse, the list keeps only
            // the blocks read before it and the matching catch returns.
            CustomBlockController.ItsCustomTextBlocks.Clear();

            try
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                document.Load(CustomBlockController.ItsRpBuilderDataFilePath);
                System.Xml.XmlNodeList elementsByTagName = document.GetElementsByTagName("CustomBlock");
                if (elementsByTagName != null && elementsByTagName.Count >= 1)
                {
                    // Manual enumeration with a finally that disposes the enumerator if it is
                    // disposable, the same cleanup a foreach performs.
                    IEnumerator enumerator = elementsByTagName.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            XmlNode node = (XmlNode)enumerator.Current;
                            // Children are read by position: the first is the Id, the second the
                            // Title, the third the Description, matching the order SaveCustomBlock
                            // writes them.
                            CustomTextBlock customTextBlock = new CustomTextBlock(int.Parse(node.FirstChild.InnerText, CultureInfo.InvariantCulture), node.ChildNodes[1].InnerText, node.ChildNodes[2].InnerText);
                            CustomBlockController.ItsCustomTextBlocks.Add(customTextBlock);
                        }
                    }
                    finally
                    {
                        IDisposable disposable = enumerator as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    // Records the Id of the last element in document order; with elements whose
                    // Ids are 3, 4, 7 it becomes 7, so the next new block gets 8.
                    CustomBlockController.ItsLargestID = int.Parse(elementsByTagName[elementsByTagName.Count - 1].FirstChild.InnerText, CultureInfo.InvariantCulture);
                }
            }
            catch (XmlException ex)
            {
                // Each catch logs and returns, leaving whatever blocks were added so far;
                // XmlException covers a malformed file, while FormatException and
                // OverflowException come from int.Parse on the Id text.
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (ArgumentException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (IOException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (NotSupportedException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (System.Security.SecurityException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (FormatException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
            catch (OverflowException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
                return;
            }
        }

        public static void SaveCustomBlock(TextReportBlockViewModel block)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();

            // On first save the file is created holding only an empty, indented BlockList root, so
            // the load below finds a BlockList element to append to.
            if (!File.Exists(CustomBlockController.ItsRpBuilderDataFilePath))
            {
                System.Xml.XmlWriterSettings xml_writer_settings;
                xml_writer_settings = new System.Xml.XmlWriterSettings();
                xml_writer_settings.Indent = true;
                XmlWriter xml_writer = System.Xml.XmlWriter.Create(CustomBlockController.ItsRpBuilderDataFilePath, xml_writer_settings);

                try
                {
                    xml_writer.WriteStartElement("BlockList");
                    xml_writer.WriteEndElement();
                }
                finally
                {
                    if (xml_writer != null)
                    {
                        IDisposable disposable = (IDisposable)xml_writer;
                        disposable.Dispose();
                    }
                }
            }
            // A malformed file is only logged here; the document then stays empty,
            // SelectSingleNode finds no BlockList and the method returns without saving.
            try
            {
                document.Load(CustomBlockController.ItsRpBuilderDataFilePath);
            }
            catch (XmlException ex)
            {
                Logger.Error("Error loading custom textblocks: {0}", new object[] { ex });
            }
            XmlNode list;
            list = document.SelectSingleNode("BlockList");
            if (list == null)
            {
                return;
            }
            CustomTextBlock custom_text_block;
            custom_text_block = block.ItsCustomTextBlock;
            XmlNode custom_block;
            // Looks up the stored element whose Id child equals the view model's block Id; a block
            // never saved has no CustomTextBlock, so it goes straight to the append branch.
            custom_block = custom_text_block != null ? list.SelectSingleNode("CustomBlock[Id=" + custom_text_block.ItsId + "]") : null;
            if (custom_block != null)
            {
                // Title and Description are overwritten by position, relying on the Id, Title,
                // Description child order.
                custom_block.ChildNodes[1].InnerText = block.ItsTitleLabel.ItsText;
                custom_block.ChildNodes[2].InnerText = block.ItsDescriptionTextBox.ItsText;
            }
            else
            {
                // The new Id is one past the last loaded Id, for example 7 becomes 8; the view
                // model gets a CustomTextBlock with it, so its next save updates this element
                // instead of appending another.
                int id = ++CustomBlockController.ItsLargestID;
                block.ItsCustomTextBlock = new CustomTextBlock(id, block.ItsTitleLabel.ItsText, block.ItsDescriptionTextBox.ItsText);
                XmlElement blockElement = document.CreateElement("CustomBlock");
                XmlElement idElement = document.CreateElement("Id");
                XmlElement titleElement = document.CreateElement("Title");
                XmlElement descriptionElement = document.CreateElement("Description");
                idElement.AppendChild(document.CreateTextNode(block.ItsCustomTextBlock.ItsId.ToString(CultureInfo.InvariantCulture)));
                titleElement.AppendChild(document.CreateTextNode(block.ItsTitleLabel.ItsText));
                descriptionElement.AppendChild(document.CreateTextNode(block.ItsDescriptionTextBox.ItsText));
                blockElement.AppendChild(idElement);
                blockElement.AppendChild(titleElement);
                blockElement.AppendChild(descriptionElement);
                list.AppendChild(blockElement);
            }
            // Reloading makes ItsCustomTextBlocks and ItsLargestID reflect the file just written.
            document.Save(CustomBlockController.ItsRpBuilderDataFilePath);
            LoadCustomTextBlocks();
        }

        public static void DeleteCustomBlock(CustomTextBlock block)
        {
            if (block == null)
            {
                return;
            }
            XmlDocument document;
            document = new XmlDocument();
            // Any load failure, including a missing file, is logged and ends the delete.
            try
            {
                document.Load(CustomBlockController.ItsRpBuilderDataFilePath);
            }
            catch (Exception ex)
            {
                Logger.Error("Error deleting custom textblocks: {0}", new object[] { ex });
                return;
            }
            XmlNode list;
            list = document.SelectSingleNode("BlockList");
            if (list == null)
            {
                return;
            }
            XmlNode blockNode;
            blockNode = list.SelectSingleNode("CustomBlock[Id=" + block.ItsId + "]");
            if (blockNode == null)
            {
                return;
            }
            // Only the file changes; ItsCustomTextBlocks and ItsLargestID are not reloaded here.
            list.RemoveChild(blockNode);
            document.Save(CustomBlockController.ItsRpBuilderDataFilePath);
            
        }
    }
}
