/*
 * Unpacks a .tonic zip archive into a fixed temporary folder and requests its parsing, and packs a
 * folder into such an archive. Parsing clears the data model, empties the temporary folder and
 * extracts the archive. When entry names differ from the archive's base name, it renames the
 * extracted files to that name. It then picks the .gps file and one other file sharing that base
 * name and publishes a parse request with both paths. Dispose empties the temporary folder.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace RalnoVan.Inssider.Services
{
	[Export(typeof(IZipFileHandlerService))]
	public class ZipFileHandlerService : IZipFileHandlerService, IDisposable
	{
		/// <summary>
		/// Set once from a shared constant; every extract, rename, scan and cleanup works inside
		/// this folder.
		/// </summary>
		private string temporaryExtractedFilePath;
		private readonly IEventAggregator eventAggregator;
		private readonly IWsxDataModel wsxDataModel;

		#region CTOR
		[ImportingConstructor]
		public ZipFileHandlerService(IEventAggregator eventAggregator, IWsxDataModel wsxDataModel)
		{
			this.eventAggregator = eventAggregator;
			this.wsxDataModel = wsxDataModel;
			this.temporaryExtractedFilePath = CaptureMagicStrings.CaptureFilePath.TemporaryExtractedFilePath;
		}
		#endregion CTOR

		#region Interface Methods
		/// <summary>
		/// A missing or zero-byte file returns at once, leaving the data model untouched.
		/// </summary>
		public void ParseFileWithExtensionTonic(string tonicFilePath)
		{
			if (File.Exists(tonicFilePath))
			{
				var fileSize = new FileInfo(tonicFilePath).Length;
				if (fileSize == 0)
				{
					return;
				}
			}
			else
			{
				return;
			}

			this.wsxDataModel.Clear();

			// Files from an earlier archive are removed first, or the name match below could pick
			// up a stale file.
			this.DeleteDir();
			this.ExtractToDirectory(tonicFilePath);

			// Example: capture.tonic holding scan.wsx and scan.gps has differing names, so the
			// files become capture.wsx and capture.gps.
			if (this.HasMismatchedEntryNames(tonicFilePath))
			{
				List<string> archiveEntries = this.GetAllEntriesForArchive(tonicFilePath);
				this.RenameExtractedEntries(archiveEntries, tonicFilePath);
			}

			try
			{
				var fileList = new DirectoryInfo(this.temporaryExtractedFilePath).GetFiles();

				string gpsFilePath = null;
				string wsxFilePath = null;

				foreach (var file in fileList)
				{
					// Files with another base name are skipped. A .gps extension (any case) fills
					// gpsFilePath, and any other extension fills wsxFilePath, with the last match
					// winning.
					if (Path.GetFileNameWithoutExtension(file.Name) == Path.GetFileNameWithoutExtension(tonicFilePath))
					{
						string tempFilePath = Path.Combine(this.temporaryExtractedFilePath, file.Name);
						if (file.Extension.ToLower().Equals(".gps"))
						{
							gpsFilePath = tempFilePath;
							continue;
						}

						wsxFilePath = tempFilePath;
						continue;
					}
				}

				// Published even when nothing matched, in which case one or both paths are null.
				eventAggregator.GetEvent<CaptureFileParseRequestEvent>().Publish(new CaptureFileParseRequestEventArgs(wsxFilePath, gpsFilePath, tonicFilePath, true));
			}
			catch (Exception exception)
			{
				Log.Error("ZipFileHandlerService - Error loading Specific File Types from directory: {0}", exception.Message);
			}
		}

		/// <summary>
		/// Throws when the source folder is missing. An existing target archive is deleted first,
		/// because CreateFromDirectory throws if the destination exists.
		/// </summary>
		public void CompressFolderToTonic(string currentFolderPath, string compressionFileName)
		{
			if (!Directory.Exists(currentFolderPath))
			{
				throw new DirectoryNotFoundException(string.Format("Folder path cannot be found: {0}", currentFolderPath));
			}

			if (File.Exists(compressionFileName))
			{
				File.Delete(compressionFileName);
			}

			ZipFile.CreateFromDirectory(currentFolderPath, compressionFileName);
		}

		public void Dispose()
		{
			this.DeleteDir();
		}
		#endregion Interface Methods

		#region Private Methods
		/// <summary>
		/// Errors, such as a file already present in the folder, are logged and swallowed, so
		/// parsing continues with whatever was extracted.
		/// </summary>
		private void ExtractToDirectory(string tonicFilePath)
		{
			if (this.temporaryExtractedFilePath.IsNullOrEmpty())
			{
				return;
			}

			try
			{
				ZipFile.ExtractToDirectory(tonicFilePath, this.temporaryExtractedFilePath);
			}
			catch (Exception ex)
			{
				Log.Error("ZipFileHandlerService - Error while extract tonic file: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Returns true at the first entry whose base name differs from the archive's. An empty or
		/// unreadable archive yields false.
		/// </summary>
		private bool HasMismatchedEntryNames(string compressedFilePath)
		{
			try
			{
				List<string> archiveEntries = GetAllEntriesForArchive(compressedFilePath);
				var entryFileName = Path.GetFileNameWithoutExtension(compressedFilePath);

				foreach (string name in archiveEntries)
				{
					if (!Path.GetFileNameWithoutExtension(name).Equals(entryFileName))
					{
						return true;
					}
				}
			} catch (Exception ex)
			{
				Log.Error("ZipFileHandlerService - Error checking IsTonicWsxFormat: {0}", ex.Message);
			}

			return false;
		}

		/// <summary>
		/// Deletes only top-level files. The first failure, such as a missing folder or a locked
		/// file, ends the loop and is logged.
		/// </summary>
		private void DeleteDir()
		{
			try
			{
				var fileList = new DirectoryInfo(this.temporaryExtractedFilePath).GetFiles();

				foreach (var file in fileList)
				{
					file.Delete();
				}
			}
			catch (Exception exception)
			{
				Log.Error("ZipFileHandlerService - Could not delete ExtractedFilePath: " + exception.Message);
			}
		}

		/// <summary>
		/// Each extracted file whose base name matches an archive entry is moved to the archive's
		/// base name, keeping its own extension. A move onto an existing name throws, ending the
		/// loop, and is logged.
		/// </summary>
		private void RenameExtractedEntries(List<string> archiveEntries, string tonicFilePath)
		{
			try
			{
				string tonicFileName = Path.GetFileNameWithoutExtension(tonicFilePath);
				var entryNames = archiveEntries.Select((o) => Path.GetFileNameWithoutExtension(o));

				var fileList = new DirectoryInfo(this.temporaryExtractedFilePath).GetFiles();

				foreach (var file in fileList)
				{
					if (entryNames.Contains(Path.GetFileNameWithoutExtension(file.Name)))
					{
						file.MoveTo(Path.Combine(this.temporaryExtractedFilePath, tonicFileName + file.Extension));
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error("ZipFileHandlerService - Error extracting file: {0}", exception.Message);
			}
		}

		/// <summary>
		/// Returns each entry's file name without its folder part. Any error gives an empty list.
		/// </summary>
		private List<string> GetAllEntriesForArchive(string compressedFilePath)
		{
			try
			{
				using (var archive = ZipFile.Open(compressedFilePath, ZipArchiveMode.Read))
				{
					return archive.Entries.Select((o) => o.Name).ToList();
				}
			}
			catch (Exception mex)
			{
				Log.Error("ZipFileHandlerService - Error getting all entries for archive: {0}", mex.Message);
			}

			return new List<string>();
		}
		#endregion Private Methods
	}
}
