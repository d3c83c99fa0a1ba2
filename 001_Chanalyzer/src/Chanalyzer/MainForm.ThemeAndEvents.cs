/*
 * Reads colours and images from the style provider and pushes them onto the form and its controls,
 * then loads the tab icons, opens any file named on the command line and restores the view state.
 * It also wires the form to its event sources and removes part of that wiring again. The style
 * provider is read twice per colour: once converted to System.Windows.Media colours that are
 * stored under looked-up string keys, and once as System.Drawing colours set directly on WinForms
 * controls. RestoreUiState relies on OpenFile's result to decide whether the default analyzer
 * state must still be applied.
 */
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Controller;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Provisioning.Models;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.UnilyticsLogger.Events;
using RalnoVan.View;
using RalnoVan.WiSpy.Interfaces;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace Chanalyzer
{
	public partial class MainForm : Form
	{
		private void ApplyTheme()
		{
			// Each colour is read as a System.Drawing.Color and then converted by
			// SharedHolder073.cde into a System.Windows.Media.Color, because the keyed entries
			// below take media colours while the WinForms controls further down take drawing
			// colours.
			System.Windows.Media.Color backMediaColor = SharedHolder073.cde(SharedHolder072.cdc(SharedHolder071.cda(this.styleProvider)));
			System.Windows.Media.Color foreMediaColor = SharedHolder073.cde(SharedHolder074.cdg(SharedHolder071.cda(this.styleProvider)));
			System.Windows.Media.Color accentMediaColor = SharedHolder073.cde(SharedHolder075.cdi(SharedHolder071.cda(this.styleProvider)));
			System.Windows.Media.Color borderMediaColor = SharedHolder073.cde(SharedHolder076.cdk(SharedHolder071.cda(this.styleProvider)));
			System.Windows.Media.Color highlightMediaColor = SharedHolder073.cde(SharedHolder077.cdm(SharedHolder071.cda(this.styleProvider)));
			// The two images come from the image scheme rather than the colour scheme, and are
			// passed on below without further conversion.
			System.Windows.Media.Imaging.BitmapImage firstImage = SharedHolder080.cds(SharedHolder079.cdq(SharedHolder078.cdo(this.styleProvider)));
			System.Windows.Media.Imaging.BitmapImage secondImage = SharedHolder080.cds(SharedHolder081.cdu(SharedHolder078.cdo(this.styleProvider)));

			// Each of these seven calls pairs a key from StringResources.LookupString with one
			// value: the five media colours go through SharedHolder084.cea first, and the two
			// bitmaps are passed as they are.
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39095), SharedHolder084.cea(backMediaColor));
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39690), SharedHolder084.cea(foreMediaColor));
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39105), SharedHolder084.cea(borderMediaColor));
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39159), SharedHolder084.cea(highlightMediaColor));
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39709), SharedHolder084.cea(accentMediaColor));
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39723), firstImage);
			SharedHolder085.cec(SharedHolder083.cdy(SharedHolder082.cdw()), StringResources.LookupString(39734), secondImage);

			// The same back and fore colours are read again, unconverted, for the WinForms
			// controls below.
			Color backColor = SharedHolder072.cdc(SharedHolder071.cda(this.styleProvider));
			Color foreColor = SharedHolder074.cdg(SharedHolder071.cda(this.styleProvider));
			SharedHolder086.cee(backColor);
			SharedHolder087.ceg(SharedHolder074.cdg(SharedHolder071.cda(this.styleProvider)));
			SharedHolder088.cei(SharedHolder076.cdk(SharedHolder071.cda(this.styleProvider)));
			SharedHolder090.cem(SharedHolder089.cek(SharedHolder071.cda(this.styleProvider)));

			// From here the colours are applied to individual controls: the form, the session
			// manager view, the tab control and the split container get the back colour, while the
			// action button gets the accent colour.
			SharedHolder021.bze(this, backColor);
			SharedHolder021.bze(this.sessionManagerView, backColor);
			SharedHolder021.bze(this.actionButton, SharedHolder075.cdi(SharedHolder071.cda(this.styleProvider)));
			// This call and the two on the trial button go through SharedHolder091.ceo on the
			// button instead of acting on the button itself.
			SharedHolder092.ceq(SharedHolder091.ceo(this.actionButton), SharedHolder089.cek(SharedHolder071.cda(this.styleProvider)));
			SharedHolder021.bze(this.tabControl, backColor);
			SharedHolder021.bze(this.splitContainer, SharedHolder072.cdc(SharedHolder071.cda(this.styleProvider)));
			SharedHolder093.ces(this.splitContainer, SharedHolder075.cdi(SharedHolder071.cda(this.styleProvider)));
			SharedHolder047.cbe(this.statusLabel, foreColor);
			SharedHolder047.cbe(this.connectionStatusLabel, foreColor);
			SharedHolder021.bze(this.trialButton, backColor);
			SharedHolder047.cbe(this.trialButton, foreColor);
			SharedHolder092.ceq(SharedHolder091.ceo(this.trialButton), SharedHolder089.cek(SharedHolder071.cda(this.styleProvider)));
			SharedHolder094.ceu(SharedHolder091.ceo(this.trialButton), SharedHolder076.cdk(SharedHolder071.cda(this.styleProvider)));
			SharedHolder095.cew(this.sessionNameBarAlt);
			SharedHolder095.cew(this.sessionNameBar);
		}

		private void LoadIcons()
		{
			IImageScheme imageScheme = SharedHolder078.cdo(this.styleProvider);
			// The array has eleven entries in this fixed order, so reordering them changes which
			// image sits at each index of this.images as well as what the tab control receives.
			this.images = new Image[]
			{
				SharedHolder096.cey(imageScheme),
				SharedHolder097.cfa(imageScheme),
				SharedHolder098.cfc(imageScheme),
				SharedHolder099.cfe(imageScheme),
				SharedHolder100.cfg(imageScheme),
				SharedHolder101.cfi(imageScheme),
				SharedHolder102.cfk(imageScheme),
				SharedHolder103.cfm(imageScheme),
				SharedHolder104.cfo(imageScheme),
				SharedHolder105.cfq(imageScheme),
				SharedHolder106.cfs(imageScheme)
			};
			SharedHolder107.cfu(this.tabControl, this.images);
		}

		/// <summary>
		/// Classifies the given file and opens it. A recording reloads the data model and a report
		/// is opened as a report. If SharedHolder108.cfw rejects the path, or the file is of any
		/// other type, Invalid is returned and nothing is opened.
		/// </summary>
		private FileType OpenFile(string saveFile)
		{
			if (!SharedHolder108.cfw(saveFile))
			{
				return FileType.Invalid;
			}
			FileType fileType = SharedHolder109.cfy(saveFile);
			if (fileType == FileType.Recording)
			{
				// The recording path is handed to the data-model change handler with true, and the
				// detected type is returned so the caller knows a recording is now loaded.
				this.OnDataModelChanged(saveFile, true);
				return fileType;
			}
			if (fileType == FileType.Report)
			{
				this.OpenReport(saveFile);
				return fileType;
			}
			return FileType.Invalid;
		}

		/// <summary>
		/// Restores the UI at startup in a fixed order: license state first, then the data player,
		/// then the file from the command line, then the device views, tab state and x-axis style.
		/// </summary>
		private void RestoreUiState()
		{
			// The license and user objects both come from the authentication service;
			// OnLicenseUpdated later calls the same method with a null user.
			this.mainChromeGroup.ApplyLicenseState(SharedHolder067.ccs(this.GetAuthenticationService()), SharedHolder059.ccc(this.GetAuthenticationService()));
			SharedHolder110.cga(this.GetDataPlayer());
			string saveFile = SharedHolder111.cgc(this.commandLineArgs);
			FileType fileType = this.OpenFile(saveFile);
			// ApplyAnalyzerState is skipped only when a recording was opened and
			// SharedHolder112.cge is false for the path. A report or an unopenable file still
			// falls back to the analyzer state.
			if (SharedHolder112.cge(saveFile) || fileType == FileType.Invalid || fileType == FileType.Report)
			{
				this.ApplyAnalyzerState();
			}
			this.InitializeDeviceViews();
			this.RefreshTabControlState();
			// The stored default setting is an int that is cast straight to XAxisStyles, so the
			// saved number must match a member of that enum.
			XAxisStyles xAxisStyle = (XAxisStyles)this.appSettings.ReadDefaultSetting<int>(StringResources.LookupString(39878));
			this.ApplyXAxisStyle(xAxisStyle);
		}

		/// <summary>
		/// Attaches the form's handlers to plain .NET events, to the session manager controller's
		/// events and to event-aggregator events. Only the subscription tokens for the
		/// database-state and device-list events are kept, so that UnsubscribeFromEvents can detach
		/// them by token.
		/// </summary>
		private void SubscribeToEvents()
		{
			SharedHolder113.cgg(this.frequencyAxisRedrawHandler, new EventHandler<FrequencyAxisRedrawEventArgs>(this.OnFrequencyAxisRedraw));
			SharedHolder114.cgi(this.eventArgsHandler, new EventHandler<EventArgs>(this.OnSelectDefaultTab));
			SharedHolder115.cgk(new PowerModeChangedEventHandler(this.OnPowerModeChanged));
			SharedHolder114.cgi(this.trialMenuBar.RegistrationRequestEvent, new EventHandler<EventArgs>(this.OnRegistrationRequested));
			SharedHolder114.cgi(this.GetSessionManagerController().SessionChangedEvent, new EventHandler<EventArgs>(this.OnSessionManagerClicked));
			// The rename event is attached with += directly on ItsEvent, not through a
			// SharedHolder helper, and is removed the same way in UnsubscribeFromEvents.
			this.GetSessionManagerController().SessionRenameEvent.ItsEvent += new EventHandler<SingleEventArgs<SweepDeviceSessionInfo>>(this.OnSessionInfoChanged);
			SharedHolder116.cgm(this.eventAggregator.GetEvent<NotifyUserEvent>(), new Action<ErrorMessageEventArgs>(this.OnErrorMessage));
			SharedHolder117.cgo(this.eventAggregator.GetEvent<TabHeaderRightClickedEvent>(), new Action<TabHeaderRightClickedEventArgs>(this.OnTabHeaderRightClicked));
			// The token returned here is kept in databaseStateToken because UnsubscribeFromEvents
			// removes this subscription by token, not by handler.
			this.databaseStateToken = SharedHolder118.cgq(this.eventAggregator.GetEvent<DatabaseStateChangeEvent>(), new Action<AlterMessageTextEventArgs>(this.ShowAlterMessage), true);
			SharedHolder119.cgs(this.eventAggregator.GetEvent<UnilyticsLoggerCollectionStatusChangeEvent>(), new Action<bool>(this.OnCollectionStatusChanged));
			SharedHolder120.cgu(this.eventAggregator.GetEvent<NoteStateChangedEvent>(), new Action<EventArgs>(this.OnNoteStateChanged));
			SharedHolder120.cgu(this.eventAggregator.GetEvent<DeviceFinderStoppedEvent>(), new Action<EventArgs>(this.OnDeviceConfigChanged));
			SharedHolder120.cgu(this.eventAggregator.GetEvent<SweepDeviceSessionSplitEvent>(), new Action<EventArgs>(this.RefreshSessionInfo));
			SharedHolder120.cgu(this.eventAggregator.GetEvent<ApplicationShutdownRequestEvent>(), new Action<EventArgs>(this.OnApplicationShutdownRequested));
			SharedHolder121.cgw(this.eventAggregator.GetEvent<SweepDeviceInitializedEvent>(), new Action<DeviceManagerEventArgs>(this.OnDeviceManagerEvent));
			SharedHolder122.cgy(this.eventAggregator.GetEvent<LicenseUpdatedEvent>(), new Action<License>(this.OnLicenseUpdated));
			SharedHolder120.cgu(this.eventAggregator.GetEvent<SweepDeviceUninitializedEvent>(), new Action<EventArgs>(this.HandleRefresh));
			SharedHolder123.cha(this.eventAggregator.GetEvent<DeviceFinderChangedEvent>(), new Action<FrequencyRangeEventArgs>(this.HandleFrequencyRange));
			SharedHolder123.cha(this.eventAggregator.GetEvent<ZoomToNewConfigEvent>(), new Action<FrequencyRangeEventArgs>(this.ConfigureDevice));
			SharedHolder120.cgu(this.eventAggregator.GetEvent<InterfaceSelectorListUpdatedEvent>(), new Action<EventArgs>(this.OnLayoutChanged));
			SharedHolder124.chc(this.eventAggregator.GetEvent<ActiveSessionSwappedEvent>(), new Action<SessionStateContainer>(this.OnActiveSessionSwapped));
			// The device-list event is cast to BaseEvent to reach SubscribeOnUIThread, and the
			// token is kept in modelSubscriptionToken for later removal.
			this.modelSubscriptionToken = ((BaseEvent<IList<ISweepDevice>>)this.eventAggregator.GetEvent<SweepDeviceListUpdatedEvent>()).SubscribeOnUIThread(new Action<IList<ISweepDevice>>(this.OnSweepDevicesChanged), true, null);
			SharedHolder125.che(this.eventAggregator.GetEvent<RecordingLinkClickedEvent>(), new Action<string>(this.OpenSessionFile));
		}

		private void OnApplicationShutdownRequested(EventArgs e)
		{
			SharedHolder126.chg(this);
		}

		private void OnCollectionStatusChanged(bool collectionEnabled)
		{
			SharedHolder022.bzg(this.trialButton, collectionEnabled);
		}

		private void OnNoteStateChanged(EventArgs e)
		{
			this.BuildReport();
		}

		/// <summary>
		/// Both arguments are ignored; any registration request from the trial menu bar goes
		/// straight to the authentication service.
		/// </summary>
		private void OnRegistrationRequested(object e, EventArgs A_1)
		{
			SharedHolder127.chi(this.GetAuthenticationService());
		}

		/// <summary>
		/// Passes a null user, so only the license is applied to the chrome, and then refreshes the
		/// tab state to match the new license.
		/// </summary>
		private void OnLicenseUpdated(License e)
		{
			this.mainChromeGroup.ApplyLicenseState(e, (User)null);
			this.RefreshTabControlState();
		}

		/// <summary>
		/// CopyWaterfallLines runs first, before anything from the container is passed to the
		/// secondary data model. After that the session view, the Wi-Fi controller, the device
		/// manager, the device selection and the data player are updated in turn.
		/// </summary>
		private void OnActiveSessionSwapped(SessionStateContainer container)
		{
			this.CopyWaterfallLines();
			SharedHolder134.chw(this.GetSecondaryDataModel(), SharedHolder133.chu(SharedHolder132.chs(container)));
			this.RefreshSessionView(false);
			SharedHolder135.chy(this.GetWifiController());
			// The device manager is given data taken from the primary data model, not from the
			// container.
			SharedHolder137.cic(this.GetSweepDeviceManager(), SharedHolder133.chu(SharedHolder136.cia(this.GetDataModel())));
			this.UpdateDeviceSelection();
			SharedHolder138.cie(this.GetDataPlayer());
		}

		/// <summary>
		/// Removing a newly created delegate works because delegate equality compares the target
		/// and the method, so each new EventHandler here matches the one added in
		/// SubscribeToEvents.
		/// </summary>
		private void UnsubscribeFromEvents()
		{
			SharedHolder139.cig(this.frequencyAxisRedrawHandler, new EventHandler<FrequencyAxisRedrawEventArgs>(this.OnFrequencyAxisRedraw));
			SharedHolder140.cii(this.eventArgsHandler, new EventHandler<EventArgs>(this.OnSelectDefaultTab));
			SharedHolder140.cii(this.trialMenuBar.RegistrationRequestEvent, new EventHandler<EventArgs>(this.OnRegistrationRequested));
			SharedHolder141.cik(new PowerModeChangedEventHandler(this.OnPowerModeChanged));
			SharedHolder140.cii(this.GetSessionManagerController().SessionChangedEvent, new EventHandler<EventArgs>(this.OnSessionManagerClicked));
			this.GetSessionManagerController().SessionRenameEvent.ItsEvent -= new EventHandler<SingleEventArgs<SweepDeviceSessionInfo>>(this.OnSessionInfoChanged);
			// These two subscriptions are removed by the tokens saved in SubscribeToEvents, so
			// those fields must still hold the tokens from that call.
			SharedHolder142.cim(this.eventAggregator.GetEvent<DatabaseStateChangeEvent>(), this.databaseStateToken);
			SharedHolder142.cim(this.eventAggregator.GetEvent<SweepDeviceListUpdatedEvent>(), this.modelSubscriptionToken);
		}
	}
}
