/*
 * Keeps the application's views in a list and connects them to the controllers that feed them. The
 * constructor loads the news page and a preview page. InitializeControllers then creates any
 * missing controllers and, on its first call only, builds the network grid, network graph and
 * channel grid views. The property setters for those views pass each view to the density and wifi
 * controllers and keep the graph subscribed to the grid's access-point checked event. Optional
 * units are read through properties that return null objects instead of null, so callers test
 * IsNull. Dispose unhooks events and releases views and controllers in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using log4net;
using log4net.Config;

using RalnoVan.Diagnostics;
using RalnoVan.WiSpy;
using RalnoVan.HTML;
using RalnoVan.View.DeviceClassification;
using RalnoVan.DeviceClassification;
using RalnoVan.Controller;
using RalnoVan.Controller.DeviceClassification;
using RalnoVan.Model;
using RalnoVan.Properties;


namespace RalnoVan.View
{
    public sealed partial class ViewCollection : List<ChanalyzerBaseView>, IDisposable
    {
        #region Fields

        /// <summary>
        /// Set by the first InitializeControllers call so that the view construction runs once;
        /// later calls only create controllers that are still missing.
        /// </summary>
        private bool mIsInitialized;

        /// <summary>
        /// Backing cache for LOGGER, shared by every instance because it is static.
        /// </summary>
        private static ILog LogWriter;

        private DeviceFinderUnit mDeviceFinderUnit;
        private OverviewUnit mOverviewUnit;
        private NetworkGridUnit mNetworkGridUnit;

        #region Controllers

        private ClassifierController classifierController;
        private DeviceFinderController deviceFinderController;
        private DensityController densityController;
        private WaterfallController waterfallController;
        private WifiController wifiController;

        #endregion

        #region MyClassifierManagerView

        private ClassifierSignatureManagerView classifierSignatureManagerView
        {
            get { return _classifierSignatureManagerView; }
            set { _classifierSignatureManagerView = value; }
        }
        private ClassifierSignatureManagerView _classifierSignatureManagerView;
        #endregion
        #region MyHtmlUnit

        public HtmlUnit MyHtmlUnit
        {
            get { return _myhtmlunit; }
            set { _myhtmlunit = value; }
        }
        private HtmlUnit _myhtmlunit;
        #endregion
        #region MyShowcaseHtmlUnit

        public HtmlUnit MyShowcaseHtmlUnit
        {
            get { return _myshowcasehtmlunit; }
            set { _myshowcasehtmlunit = value; }
        }
        private HtmlUnit _myshowcasehtmlunit;
        #endregion

        #endregion

        #region Properties

        public ClassifierController MyClassifierController
        {
            get { return this.classifierController; }
            set { this.classifierController = value; }
        }
        public DensityController MyDensityController
        {
            get { return this.densityController; }
            set { this.densityController = value; }
        }
        public DeviceFinderController MyDeviceFinderController
        {
            get { return this.deviceFinderController; }
            set { this.deviceFinderController = value; }
        }

        /// <summary>
        /// With no unit set, each read builds a new NullDeviceFinderUnit instead of caching one, so
        /// two reads never return the same object and callers test IsNull.
        /// </summary>
        public DeviceFinderUnit MyDeviceFinderUnit { get { return this.mDeviceFinderUnit ?? new NullDeviceFinderUnit(); } set { this.mDeviceFinderUnit = value; } }
        /// <summary>
        /// On first use this configures log4net from the application's XML configuration and caches
        /// the logger named View.ViewCollection; later reads return the cached logger.
        /// </summary>
        private static ILog LOGGER { get { if (null == LogWriter) { XmlConfigurator.Configure(); LogWriter = LogManager.GetLogger("View.ViewCollection"); } return LogWriter; } }
        public OverviewUnit MyOverviewUnit
        {
            get { return this.mOverviewUnit ?? new NullOverviewUnit(); }
            // Only the first assignment is kept: once a unit is stored, later assignments, null
            // included, return at once. The stored unit is added to the list and given the four
            // controller references that exist at that moment; controllers created afterwards are
            // not passed on to it.
            set
            {
                if (this.mOverviewUnit != null) return;
                this.mOverviewUnit = value;
                this.Add(this.mOverviewUnit);

                if (this.mOverviewUnit != null)
                {
                    this.mOverviewUnit.DisplayNetworksButton = true;

                    this.mOverviewUnit.MyWifiController = this.MyWifiController;
                    this.mOverviewUnit.MyDensityController = this.MyDensityController;
                    this.mOverviewUnit.MyWaterfallController = this.MyWaterfallController;
                    this.mOverviewUnit.MyClassifierController = this.MyClassifierController;
                }
            }
        }
        public WaterfallController MyWaterfallController
        {
            get { return this.waterfallController; }
            set { this.waterfallController = value; }
        }

        public WifiController MyWifiController
        {
            get { return this.wifiController; }
            set { this.wifiController = value; }
        }

        private ChannelGridUnit __grid;
        #endregion
        #region MyChannelGridUnit

        public ChannelGridUnit MyChannelGridUnit
        {
            // Caches a NullChannelGridUnit when nothing is set. ConstructNetworkViews runs before
            // InitializeChannelGridUnit, so it hands the wifi controller this placeholder until
            // the real grid replaces it.
            get { return this.__grid ?? (this.__grid = new NullChannelGridUnit()); }
            // Closes the current grid first; a null value then returns and leaves the closed grid
            // stored. A non-null grid is passed to the density and wifi controllers, so both must
            // already exist.
            set
            {
                if (null != this.__grid) this.__grid.Close();
                if (null == value) return;
                this.__grid = value;
                this.MyDensityController.MyChannelGridUnit = __grid;
                this.MyWifiController.MyChannelGridUnit = __grid;
            }
        }
        #endregion
        private NetworkGraphUnit mNetworkGraphUnit2;
        #region MyNetworkGraphUnit

        public NetworkGraphUnit MyNetworkGraphUnit
        {
            // Caches a NullNetworkGraphUnit when none is set, so later reads return the same
            // placeholder.
            get { if (null != this.mNetworkGraphUnit2) return this.mNetworkGraphUnit2; else return (this.mNetworkGraphUnit2 = new NullNetworkGraphUnit()); }
            // Moves the grid's ApCheckedEvent handler from the old graph to the new one. The old
            // graph is unsubscribed and closed, then the new graph is subscribed if a grid exists.
            // If no grid is set yet, the MyNetworkGridUnit setter makes the subscription later.
            set
            {
                if (null != this.mNetworkGraphUnit2)
                {
                    if (null != this.MyNetworkGridUnit) this.mNetworkGridUnit.ApCheckedEvent.MyEvent -= this.mNetworkGraphUnit2.NetworkGridUnit_ApCheckedEvent;
                    this.mNetworkGraphUnit2.Close();
                }

                this.mNetworkGraphUnit2 = value;

                if (null != this.mNetworkGraphUnit2 && null != this.MyNetworkGridUnit)
                    this.mNetworkGridUnit.ApCheckedEvent.MyEvent += this.mNetworkGraphUnit2.NetworkGridUnit_ApCheckedEvent;
            }
        }
        #endregion
        #region MyNetworkGridUnit

        public NetworkGridUnit MyNetworkGridUnit
        {
            get { return this.mNetworkGridUnit; }
            // Mirrors the graph setter by moving the current graph's handler from the old grid to
            // the new one. Reading MyNetworkGraphUnit here creates the cached null graph if none
            // exists, and the IsNull test keeps that placeholder from being subscribed.
            set
            {
                if ((this.mNetworkGridUnit != null) && (!this.MyNetworkGraphUnit.IsNull))
                    this.mNetworkGridUnit.ApCheckedEvent.MyEvent -= this.MyNetworkGraphUnit.NetworkGridUnit_ApCheckedEvent;
                this.mNetworkGridUnit = value;
                if ((this.mNetworkGridUnit != null) && (!this.MyNetworkGraphUnit.IsNull))
                    this.mNetworkGridUnit.ApCheckedEvent.MyEvent += this.MyNetworkGraphUnit.NetworkGridUnit_ApCheckedEvent;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Any exception that escapes the news or preview setup is logged as a warning and
        /// swallowed, so the collection may lack the preview page.
        /// </summary>
        public ViewCollection()
            : base()
        {
            mIsInitialized = false;

            try
            {
                DownloadAndSetRssFile();

                // Preview.html is read from the executable's own directory.
                string appDataDir = Path.GetDirectoryName(Application.ExecutablePath);
                this.MyShowcaseHtmlUnit =
                    new HtmlUnit(appDataDir + Path.DirectorySeparatorChar + "Preview.html",
                        Strings.WINDOW_FEATURE_RESOURCEVIEW_TAB_TITLE,
                        ReportType.PreviewLook,
                        Strings.WINDOW_FEATURE_RESOURCEVIEW_TAB_TITLE);

                this.Add(MyShowcaseHtmlUnit);
            }
            catch (Exception)
            {
                LOGGER.WarnFormat(Strings.EXCEPTION_LOADING_WEB_VIEW);
            }

        }

        #endregion // constructors

        #region Dispose

        /// <summary>
        /// Assumes InitializeControllers has run, because the waterfall controller is disposed
        /// without a null check. The overview is released before the device finder because its
        /// unhooking reads MyDeviceFinderController, which DisposeOfMyDeviceFinderUnit sets to
        /// null.
        /// </summary>
        public void Dispose()
        {
            // Unhooks the graph from the grid before either one is torn down.
            if (null != this.MyNetworkGridUnit && null != this.MyNetworkGraphUnit && false == this.MyNetworkGraphUnit.IsNull)
                this.MyNetworkGridUnit.ApCheckedEvent.MyEvent -= this.MyNetworkGraphUnit.NetworkGridUnit_ApCheckedEvent;

            this.MyWaterfallController.Dispose();

            this.DisposeOfMyOverviewUnit();
            this.DisposeOfMyDeviceFinderUnit();
            this.DisposeOfMyChannelGridUnit();
            this.DisposeOfControllers();
            this.DisposeOfMyNetworkUnits();
            this.DisposeOfMyHtmlUnit();
            DisposeOfHtmlUnits();
        }

        public void ClearNetworkOverlays()
        {
            // Works before any graph is set, because the getter supplies the cached null graph.
            this.MyNetworkGraphUnit.ClearLines();
        }

        public void CloseDeviceFinder()
        {
            // Delegates to the overview unit, or to a fresh null overview if none is set.
            MyOverviewUnit.ClearDeviceFinderOverlays();
        }

        #endregion

        /// <summary>
        /// Create our new application's view objects
        /// </summary>
        public void ConstructNetworkViews()
        {
            // The grid is assigned before the graph so that the graph setter finds it and
            // subscribes the graph to its ApCheckedEvent. MyWifiController must be non-null here.
            this.MyNetworkGridUnit = new NetworkGridUnit();
            this.Add(this.MyNetworkGridUnit);

            this.MyWifiController.MyNetworkGridUnit = this.MyNetworkGridUnit;

            this.MyNetworkGraphUnit = new NetworkGraphUnit();
            Add(this.MyNetworkGraphUnit);
            this.MyWifiController.MyNetworkGraphUnit = MyNetworkGraphUnit;

            // During first initialization this is still the cached null channel grid;
            // InitializeChannelGridUnit later passes the real grid to the wifi controller through
            // the setter.
            this.MyWifiController.MyChannelGridUnit = MyChannelGridUnit;
        }

        public void InitializeControllers()
        {
            // Controllers assigned from outside beforehand are kept, and only the null ones are
            // created. The view steps below run after all five controllers exist, because
            // ConstructNetworkViews uses the wifi controller and the channel grid setter uses the
            // density and wifi controllers.
            if (null == this.MyClassifierController)
            {
                this.MyClassifierController = new ClassifierController();
                // Takes the density view from whatever overview is set at this point, or from a
                // fresh null overview if none is.
                this.MyClassifierController.MyDensityView = this.MyOverviewUnit.MyDensityView;
            }

            if (null == this.MyDeviceFinderController)
            {
                this.MyDeviceFinderController = new DeviceFinderController();
            }

            if (null == this.MyDensityController)
            {
                this.MyDensityController = new DensityController();
            }

            if (null == this.MyWaterfallController)
            {
                this.MyWaterfallController = new WaterfallController();
            }

            if (null == this.MyWifiController)
            {
                this.MyWifiController = new WifiController();
            }

            if (!this.mIsInitialized)
            {
                this.mIsInitialized = true;

                this.InitializeClassifierManagerView();

                this.ConstructNetworkViews();

                this.InitializeChannelGridUnit();

                this.InitializeDensityView();

                this.InitializeWaterFallView();
            }
        }

        /// <summary>
        /// Requires InitializeControllers to have run, since every controller is used without a
        /// null check. It finishes by clearing the network graph lines.
        /// </summary>
        public void ReconfigureControllers()
        {
            this.MyClassifierController.Reconfigure();
            this.MyDensityController.Initialize();
            this.MyWaterfallController.Initialize();
            this.MyOverviewUnit.Reconfigure();

            this.MyChannelGridUnit.ReconfigureForIsc();

            this.ClearNetworkOverlays();
        }

        #region private methods

        /// <summary>
        /// Shows the cached news file if it exists. Otherwise it shows the bundled fallback, which
        /// is also copied into the temp directory together with its image. A background download
        /// then starts if the cached file is at least RssUpdateDays old or was just seeded from the
        /// fallback. Errors while building or copying are logged and do not stop the download
        /// check.
        /// </summary>
        private void DownloadAndSetRssFile()
        {
            string tempDir = ApplicationUtilities.DefaultNewsTempDirectory;
            // Built by plain concatenation, so DefaultNewsTempDirectory must end with a directory
            // separator.
            string rssFile = tempDir + Settings.Default.NewsFileName;
            bool success = false;

            try
            {
                if (File.Exists(rssFile) == false)
                {
                    // copy fallback to temp location
                    MyHtmlUnit = new HtmlUnit(rssSourceLocalFallback, Strings.RSS_TITLE, ReportType.InformationLook, Strings.RSS_TITLE);

                    Directory.CreateDirectory(tempDir);
                    File.Copy(rssSourceLocalFallback, rssFile, true);
                    File.Copy(rssSourceLocalFallbackImage, tempDir + Settings.Default.NewsFileImage, true);
                    // Marks a freshly seeded file so that a download is started even though the
                    // file's write time is new.
                    success = true;
                }
                else
                {
                    MyHtmlUnit = new HtmlUnit(rssFile, Strings.RSS_TITLE, ReportType.InformationLook, Strings.RSS_TITLE);
                }

                this.Add(MyHtmlUnit);
            }
            catch (Exception error)
            {
                LOGGER.Warn(error.ToString());
            }

            // restart download if no rss update for a full day
            if (((DateTime.Now - File.GetLastWriteTime(rssFile)).TotalDays >= Settings.Default.RssUpdateDays) || (success))
            {
                // If the seeding copy failed and the file still does not exist,
                // File.GetLastWriteTime returns a very old default time, so the age test passes
                // and a download is attempted anyway.
                BackgroundWorker RSSDownloader = new BackgroundWorker();

                RSSDownloader.RunWorkerCompleted += (s, e) =>
                    {
                        // e.Error is set when DoWork threw; in that case the shown page and the
                        // fallback are left untouched.
                        if (null == e.Error)
                        {
                            // After a successful download the page is reloaded from rssFile and
                            // the fallback is overwritten with it, so a later seed starts from the
                            // newest copy.
                            MyHtmlUnit.RefreshHTML(rssFile);

                            try
                            {
                                // Make sure backup is up to date
                                File.Copy(rssFile, rssSourceLocalFallback, true);
                            }
                            catch (Exception err)
                            {
                                LOGGER.Warn("Error updating rss html file :: " + err.ToString());
                            }
                        }
                    };
                RSSDownloader.DoWork += (s, e) =>
                    {
                        #region Load from Remote RSS
                        // The feed is downloaded beside the news file with a .txt extension; once it
                        // has arrived, Download turns it into the .htm beside it, so a failed
                        // download does not overwrite the page being shown.
                        string rssTemp = Path.ChangeExtension(rssFile, "txt");

                        HTML.Download.UpdateFile(rssTemp, Settings.Default.RssRemotePath);
                        #endregion
                    };

                // DoWork runs on a thread-pool thread, and the caller does not wait for it.
                RSSDownloader.RunWorkerAsync();
            }
        }

        private void InitializeChannelGridUnit()
        {
            // The grid is built with the density controller, and the setter then also registers it
            // with the density and wifi controllers.
            this.MyChannelGridUnit = new ChannelGridUnit(this.MyDensityController);
            this.Add(this.MyChannelGridUnit);
        }

        private void InitializeClassifierManagerView()
        {
        }

        private void DeviceClassificationSignatureChanged(object sender, ClassifierSignatureChangedEventArgs e)
        {
            // Forwards an edited signature from the manager view to the classifier controller;
            // DisposeOfControllers unsubscribes this handler.
            this.MyClassifierController.UpdateClassifier(e.MyClassifierSignature);
        }

        private void InitializeDensityView()
        {
            // empty for now
        }

        private void InitializeWaterFallView()
        {
            // empty for now
        }

        private void DisposeOfControllers()
        {
            // Removes, unhooks and disposes the signature manager view if one exists, then
            // disposes the classifier controller without clearing its reference.
            if (null != this.classifierSignatureManagerView)
            {
                this.Remove(this.classifierSignatureManagerView);
                this.classifierSignatureManagerView.EditClassifierEvent.MyEvent -= new EventHandler<ClassifierSignatureChangedEventArgs>(DeviceClassificationSignatureChanged);
                this.classifierSignatureManagerView.Dispose();
                this.classifierSignatureManagerView = null;
            }

            if (null != this.MyClassifierController)
                this.MyClassifierController.Dispose();
        }

        private void DisposeOfMyChannelGridUnit()
        {
            this.Remove(this.MyChannelGridUnit);
            this.MyChannelGridUnit = null;
            this.MyChannelGridUnit.Close();
            // The density controller is disposed and cleared here, together with the channel grid.
            if (null != this.MyDensityController)
            {
                this.MyDensityController.Dispose();
                this.MyDensityController = null;
            }
        }

        private void DisposeOfMyDeviceFinderUnit()
        {
            // The test uses IsNull because the getter never returns null; after null is assigned,
            // the getter yields null objects again.
            if (!this.MyDeviceFinderUnit.IsNull)
            {
                this.Remove(this.MyDeviceFinderUnit);
                this.MyDeviceFinderUnit.Close();
                this.MyDeviceFinderUnit.Dispose();
                this.MyDeviceFinderUnit = null;
            }

            if (null != this.MyDeviceFinderController)
            {
                this.MyDeviceFinderController.Dispose();
                this.MyDeviceFinderController = null;
            }
        }

        private static void DisposeOfHtmlUnits()
        {
        }

        private void DisposeOfMyHtmlUnit()
        {
            // The unit is disposed, but its reference is kept.
            if (null != this.MyHtmlUnit)
            {
                this.Remove(this.MyHtmlUnit);
                this.MyHtmlUnit.Dispose();
            }
        }

        private void DisposeOfMyOverviewUnit()
        {
            if (false == this.MyOverviewUnit.IsNull)
            {
                // Unhooks the density view from the manager view and the overview from the device
                // finder controller before removing and disposing the overview; the second unhook
                // needs the device finder controller still set.
                if (null != this.classifierSignatureManagerView)
                    this.classifierSignatureManagerView.ClassifierSelectedStateChangedEvent.MyEvent -= this.MyOverviewUnit.MyDensityView.ClassifierManagerView_ClassifierSelectedStateChangedEvent;
                this.MyOverviewUnit.DeviceFinderChangedEvent.MyEvent -= this.MyDeviceFinderController.OverviewUnit_DeviceFinderChangedEvent;
                this.Remove(this.MyOverviewUnit);
                this.MyOverviewUnit.Dispose();
                this.MyOverviewUnit = null;
            }
        }

        private void DisposeOfMyNetworkUnits()
        {
            // The grid is disposed, the graph is closed and disposed, and a null graph placeholder
            // is left alone; the wifi controller is disposed last, after the views it was given.
            if (null != this.MyNetworkGridUnit)
            {
                this.Remove(this.MyNetworkGridUnit);
                this.MyNetworkGridUnit.Dispose();
            }
            if (null != this.MyNetworkGraphUnit && false == this.MyNetworkGraphUnit.IsNull)
            {
                this.Remove(this.MyNetworkGraphUnit);
                this.MyNetworkGraphUnit.Close();
                this.MyNetworkGraphUnit.Dispose();
            }
            if (null != this.MyWifiController)
                this.MyWifiController.Dispose();
        }
        #endregion
    }
}
