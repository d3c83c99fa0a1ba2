/*
 * Builds a zip archive around a generated XML report. Each report block writes its XML into one
 * shared writer and can add its own entries to the same zip, given the data folder path. Once
 * every block has written, the XML file is added to the zip and the archive is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ionic.Zip;
using Ionic.Zlib;
using RalnoVan.ReportBuilder.ViewModel;

internal sealed class ReportArchiveWriter
{
	static ReportArchiveWriter()
	{
		ReportArchiveWriter.entryFolderName = EmbeddedResourceTable.LookupString(9796);
		ReportArchiveWriter.dataFolderPath = EmbeddedResourceTable.LookupString(9790) + Path.DirectorySeparatorChar.ToString();
		ReportArchiveWriter.templateFolderName = EmbeddedResourceTable.LookupString(9809);
	}

	public static void WriteReportArchive(List<AbstractReportBlockViewModel> reportBlocks, string archivePath)
	{
		// The XML is first written to a date-stamped file under the base path, not into the zip
		// directly.
		string reportXmlPath = string.Concat(new string[]
		{
			PathProvider.GetBasePath(),
			EmbeddedResourceTable.LookupString(14826),
			Path.DirectorySeparatorChar.ToString(),
			EmbeddedResourceTable.LookupString(13317),
			Path.DirectorySeparatorChar.ToString(),
			DateStampProvider.GetDateStamp()
		});
		ZipFile zipFile = new ZipFile();
		zipFile.CompressionLevel = CompressionLevel.Level7;
		XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
		xmlWriterSettings.Indent = true;
		XmlWriter xmlWriter = XmlWriter.Create(reportXmlPath, xmlWriterSettings);
		xmlWriter.WriteStartElement(EmbeddedResourceTable.LookupString(11533));
		xmlWriter.WriteAttributeString(EmbeddedResourceTable.LookupString(12006), EmbeddedResourceTable.LookupString(9890));
		xmlWriter.WriteStartElement(EmbeddedResourceTable.LookupString(11545));
		// Blocks are written in list order. An empty list still yields the two outer elements.
		foreach (AbstractReportBlockViewModel abstractReportBlockViewModel in reportBlocks)
		{
			try
			{
				abstractReportBlockViewModel.WriteXml(xmlWriter, zipFile, ReportArchiveWriter.dataFolderPath);
			}
			catch (NullReferenceException)
			{
				// Both resources are released before rethrowing, so no archive is saved.
				xmlWriter.Close();
				zipFile.Dispose();
				throw;
			}
		}
		// Closes the element opened at 37, then the one at 35.
		xmlWriter.WriteEndElement();
		xmlWriter.WriteEndElement();
		// Closing flushes the XML to disk before the file is added.
		xmlWriter.Close();
		// The entry is renamed to entryFolderName at the archive root.
		zipFile.AddFile(reportXmlPath, "").FileName = ReportArchiveWriter.entryFolderName;
		zipFile.Save(archivePath);
		zipFile.Dispose();
	}

	public static string entryFolderName;

	/// <summary>
	/// Includes a trailing directory separator.
	/// </summary>
	public static string dataFolderPath;

	public static string templateFolderName;
}
