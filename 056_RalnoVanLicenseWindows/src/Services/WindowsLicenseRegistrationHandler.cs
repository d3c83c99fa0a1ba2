/*
 * Drives the Windows side of license registration: it shows or refreshes a registration window
 * bound to a newly built view model, checks an enterprise key cookie read from the current-user
 * registry, and turns command-line options into grace-period info. Every path that shows the
 * window goes through InvokeRegistrationWindow. That method first fills the view model from the
 * cached license or from an error text. It then either swaps the data context of a visible window
 * or creates, owns and shows a new one. Shared state comes from the base handler (event
 * aggregator, license service, current license response), plus the window reference kept here.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.CommandLine;
using RalnoVan.License.Windows.Interfaces;
using RalnoVan.License.Windows.ViewModels;
using RalnoVan.License.Windows.Views;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using BaseRegistrationHandler = RalnoVan.LicenseModule.Models.BaseRegistrationHandler;
using IRegistryIO = RalnoVan.Infrastructure.Interfaces.IRegistryIO;

namespace RalnoVan.License.Windows.Services;

[Export(typeof(BaseRegistrationHandler))]
[Export(typeof(IRegistrationInputHandler))]
[Export(typeof(WindowsLicenseRegistrationHandler))]
[Export(typeof(IWindowsLicenseRegistrationHandler))]
public partial class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
{
    /// <summary>
    /// AllowDefault lets this stay null when no extractor is exported; it is passed unchanged to
    /// CheckCachedLicense.
    /// </summary>
    [Import(AllowRecomposition = true, AllowDefault = true)]
    private ILicenseFeatureExtractor _licenseFeatureExtractor;
    /// <summary>
    /// Keeps the last created window, and the reference stays set after the window closes, which is
    /// why the visibility check also reads IsVisible.
    /// </summary>
    private RegistrationWindow _registrationWindow;
    private readonly DeactivationWindowViewModel _deactivationWindowViewModel;
    private readonly ProxySettingsWindowViewModel _proxySettingsWindowViewModel;
    private readonly IRegistryIO _registryIO;
    [Import(AllowDefault = true)]
    private IWindowInteropService _windowInteropService;

    /// <summary>
    /// The tuple assignment stores the injected view models and registry reader, and gives this
    /// handler its own NetworkConnectionService instance.
    /// </summary>
    [ImportingConstructor]
    public WindowsLicenseRegistrationHandler(IEventAggregator ea, IAppSettingsAccessor sa, ILicenseService ls,
        DeactivationWindowViewModel dwvm, ProxySettingsWindowViewModel pswvm, IRegistryIO registryIO,
        RalnoVanLicenseActivator ma)
        : base(ea, sa, ls, ma) =>
        (_deactivationWindowViewModel, _registryIO, _networkConnectionService, _proxySettingsWindowViewModel) = 
        (dwvm, registryIO, new NetworkConnectionService(), pswvm);

    public override void StartRegistrationProcess() =>
        StartRegistrationProcess(validator: null);

    public override void StartRegistrationProcess(ILicenseValidator validator)
    {
        var productCodeError = string.Empty;
        // When offline, the product code error is fetched and a NotFound invalid-registration
        // event is published before the window opens, so the window shows that error instead of
        // the cached license status.
        if (!_networkConnectionService.HasInternetConnectivity)
        {
            productCodeError = GetProductCodeError();
            _eventAggregator.GetEvent<InvalidRegistrationEvent>().Publish(LicenseResponseEnum.NotFound.ToString());
        }
        InvokeRegistrationWindow(productCodeError, validator);
    }

    private void InvokeRegistrationWindow(string a_ProductCodeError, ILicenseValidator validator = null)
    {
        var viewmodel = new RegistrationWindowViewModel(_eventAggregator, _applicationRegistrationInfo, _licenseService,
            _networkConnectionService, ItsEntitlementExpiredFlag, validator);
        var currentLicense = ItsCurrentLicenseResponse.License;

        // An empty error means the normal path: the view model takes its status from the cached
        // license check.
        if (a_ProductCodeError == string.Empty)
            UpdateLicenseResponseFromCache(currentLicense, viewmodel);
        else
            viewmodel.ItsNotificationText = string.Concat(a_ProductCodeError, "", Environment.NewLine);

        // A window that is already visible is reused: only its data context is replaced, and no
        // awaiting event is published.
        if (RegistrationWindowExistsAndVisible())
        {
            UpdateDataContext(viewmodel);
            return;
        }

        _eventAggregator.GetEvent<RegistrationAwaitingEvent>().Publish(EventArgs.Empty);
        _deactivationWindowViewModel.ItsApplicationRegistrationInfo = _applicationRegistrationInfo;
        ShowRegistrationWindow(viewmodel);
    }

    protected virtual bool RegistrationWindowExistsAndVisible() =>
        _registrationWindow != null && _registrationWindow.IsVisible;

    protected virtual void ShowRegistrationWindow(RegistrationWindowViewModel viewmodel)
    {
        _registrationWindow = new RegistrationWindow
        {
            DataContext = viewmodel,
            DeactivationWindowViewModel = _deactivationWindowViewModel,
            ProxySettingsWindowViewModel = _proxySettingsWindowViewModel,
            Title = _applicationRegistrationInfo.ProductName
        };

        // A window cannot own itself, so the main window becomes the owner only when it is a
        // different window; with no WPF Application, no owner is set.
        if (Application.Current != null && !Equals(Application.Current.MainWindow, _registrationWindow))
            _registrationWindow.Owner = Application.Current.MainWindow;

        if (_windowInteropService != null)
            _windowInteropService.RegisterWindow(_registrationWindow);

        _registrationWindow.Show();
    }

    /// <summary>
    /// A license that yields no user registration info is reported only if it is NotActivated; any
    /// other status leaves the view model untouched.
    /// </summary>
    private void UpdateLicenseResponseFromCache(RalnoVan.LicenseModule.Models.License license, RegistrationWindowViewModel viewmodel)
    {
        UserRegistrationInfo licenseAndValidator = license.ToUserRegistrationInfo();
        if (licenseAndValidator == null)
        {
            if (license.ActivationStatusType == ActivationStatusType.NotActivated)
                viewmodel.RegisterStatus(LicenseResponseEnum.NotActivated);
            return;
        }

        var response = GetCachedLicense(license);
        // A Success result adds no status, so the view model shows nothing extra for a valid
        // cached license.
        if (response.LicenseResponseType != LicenseResponseEnum.Success)
            viewmodel.RegisterStatus(response.LicenseResponseType);
    }

    protected virtual LicenseResponse GetCachedLicense(RalnoVan.LicenseModule.Models.License license) =>
        _ralnoVanLicenseActivator.CheckCachedLicense(license.ToUserRegistrationInfo(), _licenseFeatureExtractor);

    /// <summary>
    /// Unlike InvokeRegistrationWindow, this uses a fresh connection service, the expired flag
    /// false and no validator. The new context is applied whenever a window was ever created, even
    /// a hidden one.
    /// </summary>
    protected override void RefreshRegistrationWindow()
    {
        base.RefreshRegistrationWindow();

        var viewmodel = new RegistrationWindowViewModel(_eventAggregator, _applicationRegistrationInfo, _licenseService,
            new NetworkConnectionService(), false, null);
        var currentLicense = ItsCurrentLicenseResponse.License;
        UpdateLicenseResponseFromCache(currentLicense, viewmodel);

        if (_registrationWindow == null)
            return;

        UpdateDataContext(viewmodel);
    }

    protected virtual void UpdateDataContext(RegistrationWindowViewModel viewmodel)
    {
        // WPF objects may only be touched on their dispatcher thread, so calls from other threads
        // marshal the assignment with a blocking Invoke.
        if (!_registrationWindow.Dispatcher.CheckAccess())
        {
            _registrationWindow.Dispatcher.Invoke(() => _registrationWindow.DataContext = viewmodel);
            return;
        }

        _registrationWindow.DataContext = viewmodel;
    }

    public virtual void ShowLicensingErrorMessageDialog(string errorMessage) =>
        InvokeRegistrationWindow(errorMessage, null);

    [Obsolete("Use TryVerifyEnterpriseKeyFromRegistry instead")]
    public void LookForEnterpriseKeyInRegistry(string regPath) =>
        TryVerifyEnterpriseKeyFromRegistry(regPath);

    /// <summary>
    /// Nothing happens when the current-user registry has no EnterpriseKeyCookie value under
    /// regPath.
    /// </summary>
    public void TryVerifyEnterpriseKeyFromRegistry(string regPath)
    {
        // letting tests specify where to look, but default to the real one
        var ek = _registryIO.ReadFromRegistry(regPath, "EnterpriseKeyCookie", RegistryType.CurrentUser);

        if (string.IsNullOrEmpty(ek))
            return;

        LicenseResponseEnum response = _licenseService.VerifyEnterpriseKeyCookie(ek).LicenseResponseType;
        // Every non-success result publishes an invalid-registration message that ends with the
        // response name.
        if (response != LicenseResponseEnum.Success)
        {
            string notFoundMessage = "Couldn't find the global file for enterprise key verification: " + response;
            _eventAggregator.GetEvent<InvalidRegistrationEvent>().Publish(notFoundMessage);
        }

        if (response == LicenseResponseEnum.Success)
            return;

        // Grace is passed on through EnterpriseKeyVerified and leaves the key in place.
        if (response == LicenseResponseEnum.Grace)
        {
            EnterpriseKeyVerified(response.LicenseResponseToString());
            return;
        }

        // NotFound only publishes the event above, without calling EnterpriseKeyVerified.
        if (response == LicenseResponseEnum.NotFound)
            return;

        // Other failures are reported as well, and the enterprise key is reset when the license
        // details afterwards show an activation status other than Success.
        EnterpriseKeyVerified(response.LicenseResponseToString());
        if (_licenseService.GetLicenseDetails().License.ActivationStatusType != ActivationStatusType.Success)
        {
            ResetEnterpriseKey();
        }
    }

    protected virtual void AttemptToCloseTheApp()
    {
        // The check lets the method run without a WPF Application, for example in tests, where it
        // then does nothing.
        if (Application.Current is not null)
            Application.Current.Shutdown();
    }

    /// <summary>
    /// These explicit interface members expose the base handler's license state to callers that
    /// hold only IWindowsLicenseRegistrationHandler.
    /// </summary>
    RalnoVan.LicenseModule.Models.License IWindowsLicenseRegistrationHandler.ItsCurrentLicense =>
        ItsCurrentLicense;

    LicenseResponse IWindowsLicenseRegistrationHandler.ItsCurrentLicenseResponse =>
        ItsCurrentLicenseResponse;

    bool IWindowsLicenseRegistrationHandler.ItsEntitlementExpiredFlag
    {
        get => ItsEntitlementExpiredFlag;
        set => ItsEntitlementExpiredFlag = value;
    }

    /// <summary>
    /// The grace days and check days from the command line are cast to uint. The check days are
    /// stored in the shared _checkDaysArg field, and both values go to ParseGraceDaysFromSettings
    /// together with the app settings.
    /// </summary>
    protected override LicenseGraceInfo ParseGenuineValueCommandArgs()
    {
        uint commandlineGraceDaysLeft = 0;
        CommandLineOptions commandLine = GetCommandLineArgs();

        commandlineGraceDaysLeft = (uint)commandLine.ItsGenuineGraceDays;

        _checkDaysArg = (uint)commandLine.ItsGenuineCheckDays;

        return ParseGraceDaysFromSettings(_settingsAccessor, _checkDaysArg, commandlineGraceDaysLeft);
    }
}
