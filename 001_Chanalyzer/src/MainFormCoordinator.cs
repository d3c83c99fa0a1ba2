/*
 * Builds the main Chanalyzer form, hands it the imported feedback view and view model, connects
 * its menu items to local click handlers, and keeps only a weak reference to it. Dependencies
 * arrive through MEF imports, so CreateMainForm must run after composition has filled the fields.
 * Most menu handlers first check that the form is still alive, then act through the imported
 * updater, OUI downloader or settings accessor. Closing the form raises the private Changed event,
 * which outside code reaches only through AddChangeHandler and RemoveChangeHandler.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Forms;
using Chanalyzer;
using Chanalyzer.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Services;
using RalnoVan.View;
using RalnoVan.ViewModel;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Windows.ViewModel;
using RalnoVan.WiFi.Windows.Views;

// Creates the main Chanalyzer window and wires its menu commands
[Export]
internal sealed class MainFormCoordinator
{
	/// <summary>
	/// MEF sets field imports after the constructor runs, so these fields are still null inside the
	/// constructor.
	/// </summary>
	[Import]
	private OptInStateSynchronizer _optInStateSynchronizer;

	[Import]
	private OuiDownloader _ouiDownloader;

	/// <summary>
	/// Lazy defers resolving the settings accessor until a menu handler first reads Value.
	/// </summary>
	[Import]
	private Lazy<IAppSettingsAccessor> _appSettingsAccessor;

	[Import]
	private NetPromoterScoreView _netPromoterScoreView;

	[Import]
	private NetPromoterScoreViewModel _netPromoterScoreViewModel;

	[Import]
	private ChanalyzerSoftwareUpdater _softwareUpdater;

	/// <summary>
	/// A weak reference does not keep the form alive, so this exported coordinator can outlive it;
	/// handlers test IsAlive before doing form-related work.
	/// </summary>
	private WeakReference _mainFormReference;

	/// <summary>
	/// Subscribers can attach to this private event only through AddChangeHandler and
	/// RemoveChangeHandler.
	/// </summary>
	private event EventHandler Changed;

	public MainFormCoordinator()
	{
	}

	public void AddChangeHandler(EventHandler handler)
	{
		Changed += handler;
	}

	public void RemoveChangeHandler(EventHandler handler)
	{
		Changed -= handler;
	}

	public void CreateMainForm()
	{
		Holder005.bku(StringResources.LookupString(39386));
		MainForm mainForm = new MainForm(InstanceHolder064.dwt());
		ConfigureFeedbackControls(mainForm);
		WireMenuItems(mainForm);
		// The reference is stored before OnMainFormStarted is handed on, because that handler
		// reads it.
		_mainFormReference = new WeakReference(mainForm);
		InstanceHolder074.dxn(mainForm, new CancelEventHandler(OnMainFormClosing));
		InstanceHolder075.dxp(mainForm, new EventHandler(OnMainFormStarted));
		InstanceHolder076.dxr(mainForm);
	}

	private void OnMainFormStarted(object sender, EventArgs e)
	{
		InstanceHolder077.dxt(_softwareUpdater);
		// Target is read before the IsAlive check, so the null test below also covers a form
		// collected between the two reads.
		MainForm mainForm = _mainFormReference.Target as MainForm;
		if (!_mainFormReference.IsAlive)
		{
			return;
		}
		if (mainForm != null)
		{
			InstanceHolder080.dxz(mainForm, new EventHandler(OnMainFormStarted));
		}
	}

	private void OnMainFormClosing(object sender, CancelEventArgs e)
	{
		RaiseChangeEvent();
	}

	private void WireMenuItems(MainForm mainForm)
	{
		SharedHolder600.drt(mainForm.analysisMenuItem, new EventHandler(OnAnalysisMenuItemClick));
		SharedHolder600.drt(mainForm.toolsMenuItem, new EventHandler(OnToolsMenuItemClick));
		SharedHolder600.drt(mainForm.helpMenuItem, new EventHandler(OnHelpMenuItemClick));
		SharedHolder600.drt(mainForm.fileMenuItem, new EventHandler(OnFileMenuItemClick));
		SharedHolder600.drt(mainForm.exportMenuItem, new EventHandler(OnExportMenuItemClick));
		SharedHolder600.drt(mainForm.captureMenuItem, new EventHandler(OnCaptureMenuItemClick));
		SharedHolder600.drt(mainForm.reportMenuItem, new EventHandler(OnReportMenuItemClick));
	}

	private void ConfigureFeedbackControls(MainForm mainForm)
	{
		SharedHolder022.bzg(mainForm.trialButton, InstanceHolder081.dyb(_optInStateSynchronizer));
		mainForm.ReplaceNetPromoterScoreView(_netPromoterScoreView);
		InstanceHolder083.dyf(_netPromoterScoreViewModel, InstanceHolder082.dyd(new Action(mainForm.ShowElementHost)));
		InstanceHolder084.dyh(_netPromoterScoreViewModel);
	}

	private void OnCaptureMenuItemClick(object sender, EventArgs e)
	{
		InstanceHolder086.dyl(InstanceHolder085.dyj(Holder100.bsc()), StringResources.LookupString(38171));
	}

	private void OnExportMenuItemClick(object sender, EventArgs e)
	{
		// The stored setting is mapped to 1 or 0 and compared with GetInt32Value(1). The resulting
		// flag is applied to the clicked item, passed in args, and written back under the same
		// key.
		bool enabled = (_appSettingsAccessor.Value.ReadDefaultSetting<bool>(StringResources.LookupString(38192)) ? 1 : 0) == EmbeddedResources.GetInt32Value(1);
		SharedHolder146.ciu((ToolStripMenuItem)sender, enabled);
		object[] args = new object[EmbeddedResources.GetInt32Value(0)];
		args[EmbeddedResources.GetInt32Value(1)] = enabled;
		Holder061.bpc(StringResources.LookupString(38337), args);
		_appSettingsAccessor.Value.WriteDefaultSetting<bool>(StringResources.LookupString(38192), enabled);
	}

	private void OnToolsMenuItemClick(object sender, EventArgs e)
	{
		if (_mainFormReference.IsAlive)
		{
			InstanceHolder088.dyp(_softwareUpdater);
		}
	}

	private void OnHelpMenuItemClick(object sender, EventArgs e)
	{
		if (!_mainFormReference.IsAlive)
		{
			return;
		}
		// If the sender is not a ToolStripMenuItem, the handler returns without writing the
		// setting or calling the updater.
		ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
		if (menuItem == null)
		{
			return;
		}
		// The same value goes to both the stored setting and the updater, so the two stay in step.
		int value = SharedHolder390.dbp(menuItem) ? EmbeddedResources.GetInt32Value(2) : EmbeddedResources.GetInt32Value(0);
		_appSettingsAccessor.Value.WriteDefaultSetting<int>(StringResources.LookupString(38375), value);
		InstanceHolder089.dyr(_softwareUpdater, value);
	}

	private void OnFileMenuItemClick(object sender, EventArgs e)
	{
		if (!_mainFormReference.IsAlive)
		{
			return;
		}
		// The view model is built from the imported downloader and attached to a newly created
		// window before that window is passed to Holder088.bre.
		OuiUpdaterViewModel viewModel = InstanceHolder090.dyt(_ouiDownloader);
		InstanceHolder091.dyv(viewModel);
		OuiUpdaterWindow window = InstanceHolder092.dyx();
		InstanceHolder093.dyz(window, viewModel);
		InstanceHolder094.dzb(window, (WindowStartupLocation)EmbeddedResources.GetInt32Value(0));
		InstanceHolder095.dzd(window, StringResources.LookupString(38312));
		Holder088.bre(window);
	}

	private void OnAnalysisMenuItemClick(object sender, EventArgs e)
	{
		InstanceHolder097.dzh(InstanceHolder096.dzf(), _optInStateSynchronizer);
	}

	protected void RaiseChangeEvent()
	{
		// Copying the delegate to a local means the null check and the call see the same
		// invocation list, even if a handler is removed between them.
		EventHandler handler = Changed;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	private void OnReportMenuItemClick(object sender, EventArgs e)
	{
		InstanceHolder086.dyl(StringResources.LookupString(37930), StringResources.LookupString(38114));
	}
}
