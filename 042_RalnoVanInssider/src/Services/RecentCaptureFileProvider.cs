/*
 * Keeps a most-recently-used list of capture file paths, capped at six, in two forms: a path list
 * saved through the settings accessor and an observable collection of CaptureFileInfo for display.
 * The constructor subscribes to the parse-request and open-file events, then fills the collection
 * from the saved paths that still exist. Opening a file routes it either to the zip handler or to
 * a CaptureFileParseRequestEvent. This class's own subscription receives that event and moves the
 * path to the front. Changes to the collection happen under itsLockObject.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
namespace RalnoVan.Inssider.Services
{
	[Export(typeof(IRecentCaptureFileProvider))]
	public class RecentCaptureFileProvider : IRecentCaptureFileProvider
	{
		private const string _dateFormatToRegex = "\\d{4}-\\d{2}-\\d{2}-\\d{2}-\\d{2}-\\d{2}";

		/// <summary>
		/// Filled with four entries by the static constructor; ItsSampleFilesList is assigned this
		/// same list instance, not a copy.
		/// </summary>
		private static readonly List<string> _sampleFile;

		private readonly IEventAggregator itsEventAggregator;

		private readonly IAppSettingsAccessor itsAppSettingsAccessor;

		private readonly IZipFileHandlerService itsZipFileHandlerService;

		private object itsLockObject;

		private List<string> itsRecentFilesList;

		private ObservableCollection<CaptureFileInfo> itsRecentFilesCollection;

		private List<string> itsSampleFilesList;

		public ObservableCollection<CaptureFileInfo> ItsRecentFilesCollection
		{
			get
			{
				return itsRecentFilesCollection;
			}
			private set
			{
				itsRecentFilesCollection = value;
			}
		}

		public List<string> ItsSampleFilesList
		{
			get
			{
				return itsSampleFilesList;
			}
			private set
			{
				itsSampleFilesList = value;
			}
		}

		[ImportingConstructor]
		public RecentCaptureFileProvider(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, IZipFileHandlerService zipFileHandlerService)
		{
			itsEventAggregator = eventAggregator;
			itsAppSettingsAccessor = appSettingsAccessor;
			itsZipFileHandlerService = zipFileHandlerService;
			SubscribeToEvents();
			LoadRecentFilesList();
		}

		private void SubscribeToEvents()
		{
			itsEventAggregator.GetEvent<CaptureFileParseRequestEvent>().Subscribe(HandleCaptureFileParseRequest);
			itsEventAggregator.GetEvent<OpenPcapFileRequestEvent>().Subscribe(OpenCaptureFile);
		}

		private void LoadRecentFilesList()
		{
			// Must be created before PopulateRecentFilesCollection runs, because lock on a null
			// reference throws ArgumentNullException.
			itsLockObject = new object();
			ItsRecentFilesCollection = new ObservableCollection<CaptureFileInfo>();
			ItsSampleFilesList = _sampleFile;
			PopulateRecentFilesCollection();
		}

		private void PopulateRecentFilesCollection()
		{
			try
			{
				itsRecentFilesList = itsAppSettingsAccessor.ReadDefaultSetting<List<string>>(StringTable.zw(21156));
				// With no saved setting, the collection stays empty and itsRecentFilesList stays
				// null; UpdateRecentFilesCollection later re-reads the setting or starts a new
				// list.
				if (itsRecentFilesList == null)
				{
					return;
				}
				lock (itsLockObject)
				{
					// Only existing files are shown, but missing paths stay in itsRecentFilesList
					// and in the saved setting until an update rewrites it.
					foreach (string item in itsRecentFilesList.Where((string x) => File.Exists(x)))
					{
						string fileName = Path.GetFileName(item);
						// Only the display name may be rewritten; FilePath keeps the full path,
						// which later matching relies on.
						if (cs.agx(cr.agv(StringTable.zw(21870)), fileName))
						{
							fileName = ct.agz(fileName, StringTable.zw(21762));
						}
						CaptureFileInfo captureFileInfo = new CaptureFileInfo();
						captureFileInfo.FileName = fileName;
						captureFileInfo.FilePath = item;
						ItsRecentFilesCollection.Add(captureFileInfo);
					}
				}
			}
			catch (Exception ex)
			{
				// The error is logged and swallowed, so the collection may be left partly filled.
				dd.aht(StringTable.zw(21810), new object[] { dc.ahr(ex) });
			}
		}

		private void HandleCaptureFileParseRequest(CaptureFileParseRequestEventArgs filePaths)
		{
			string filePath;
			// The three sources are tried in this order, and the first one that yields a path is
			// used; when none does, nothing is updated.
			if (ch.agb(filePaths))
			{
				filePath = ci.agd(filePaths);
			}
			else if (!ck.agh(cj.agf(filePaths)))
			{
				filePath = cj.agf(filePaths);
			}
			else if (!ck.agh(cl.agj(filePaths)))
			{
				filePath = cl.agj(filePaths);
			}
			else
			{
				return;
			}
			UpdateRecentFilesCollection(filePath);
		}

		public void UpdateRecentFilesCollection(string filePath)
		{
			try
			{
				if (itsRecentFilesList == null)
				{
					itsRecentFilesList = itsAppSettingsAccessor.ReadDefaultSetting<List<string>>(StringTable.zw(23176));
					if (itsRecentFilesList == null)
					{
						itsRecentFilesList = new List<string>();
					}
				}
				// Remove followed by Insert(0) moves a known path to the front without duplicating
				// it. For example, [a,b,c] with b becomes [b,a,c]. A path no longer on disk is
				// simply dropped.
				itsRecentFilesList.Remove(filePath);
				if (File.Exists(filePath))
				{
					itsRecentFilesList.Insert(0, filePath);
				}
				// The cap is six: adding a seventh path removes the oldest, last entry.
				while (itsRecentFilesList.Count > 6)
				{
					itsRecentFilesList.RemoveAt(itsRecentFilesList.Count - 1);
				}
				itsAppSettingsAccessor.WriteDefaultSetting(StringTable.zw(23176), itsRecentFilesList);
			}
			catch (Exception ex)
			{
				dd.aht(StringTable.zw(23217), new object[] { dc.ahr(ex) });
			}
			// This is a separate try, so a failure while saving settings still lets the displayed
			// collection update.
			try
			{
				lock (itsLockObject)
				{
					string fileName = Path.GetFileName(filePath);
					if (cs.agx(cr.agv(StringTable.zw(23139)), fileName))
					{
						fileName = ct.agz(fileName, StringTable.zw(23096));
					}
					CaptureFileInfo newFile = new CaptureFileInfo();
					newFile.FileName = fileName;
					newFile.FilePath = filePath;
					// When no entry matches, currentFile is null and Remove just returns false.
					CaptureFileInfo currentFile = ItsRecentFilesCollection.FirstOrDefault((CaptureFileInfo x) => x.FilePath == newFile.FilePath);
					ItsRecentFilesCollection.Remove(currentFile);
					if (File.Exists(newFile.FilePath))
					{
						ItsRecentFilesCollection.Insert(0, newFile);
					}
					while (ItsRecentFilesCollection.Count > 6)
					{
						ItsRecentFilesCollection.RemoveAt(ItsRecentFilesCollection.Count - 1);
					}
				}
			}
			catch (Exception ex)
			{
				dd.aht(StringTable.zw(23086), new object[] { dc.ahr(ex) });
			}
		}

		public void OpenCaptureFile(string filePath)
		{
			try
			{
				// A missing file is not parsed; the update call drops it from both the list and
				// the collection.
				if (!File.Exists(filePath))
				{
					UpdateRecentFilesCollection(filePath);
					return;
				}
				// The type taken from the file name picks one of three routes: the zip handler, or
				// a parse request with the path in the second or the first argument slot.
				string fileType = dr.ait(Path.GetFileName(filePath));
				if (dt.aix(ds.aiv(fileType), StringTable.zw(23424)))
				{
					du.aiz(itsZipFileHandlerService, filePath);
				}
				else if (dt.aix(ds.aiv(fileType), StringTable.zw(23481)))
				{
					itsEventAggregator.GetEvent<CaptureFileParseRequestEvent>().Publish(new CaptureFileParseRequestEventArgs(null, filePath, null, false));
				}
				else
				{
					itsEventAggregator.GetEvent<CaptureFileParseRequestEvent>().Publish(new CaptureFileParseRequestEventArgs(filePath, null, null, false));
				}
			}
			catch (Exception ex)
			{
				dd.aht(StringTable.zw(23484), new object[] { dc.ahr(ex) });
			}
		}
		/// <summary>
		/// Runs before any instance is built, so _sampleFile is filled before the constructor
		/// assigns it.
		/// </summary>
		static RecentCaptureFileProvider()
		{
			_sampleFile = new List<string>();
			_sampleFile.Add(StringTable.zw(23366));
			_sampleFile.Add(StringTable.zw(23392));
			_sampleFile.Add(StringTable.zw(23307));
			_sampleFile.Add(StringTable.zw(23328));
		}
	}
}
