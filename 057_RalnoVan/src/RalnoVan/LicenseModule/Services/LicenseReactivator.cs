/*
 * Reactivates a cached Pro or Pro trial license against the license server and reports the outcome
 * through published events. TryToReactivateAsync reads the stored license key from the registry
 * and checks whether the license is eligible. If it is, a background task removes any stored seat
 * and then checks the license out again. A failed response is logged: hardware related responses
 * write local-only registry flags, and others publish failure events. An OK response refreshes
 * local license storage and publishes a success event; every registry read and write uses the
 * injected registry path.
 */
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using System;
using System.Threading.Tasks;
using System.ComponentModel.Composition;

namespace RalnoVan.LicenseModule.Services
{
  using INetworkConnectionService = RalnoVan.LicenseModule.Interfaces.INetworkConnectionService;
  using IRegistryIO = RalnoVan.Infrastructure.Interfaces.IRegistryIO;
  using License = RalnoVan.LicenseModule.Models.License;
  /// <summary>
  /// Exported under both the interface and the concrete type, so importers of either contract can
  /// receive this service.
  /// </summary>
  [Export(typeof(ILicenseReactivator)), Export(typeof(LicenseReactivator))]
  public class LicenseReactivator : ILicenseReactivator
  {
    private readonly IEventAggregator _eventAggregator;
    private readonly INetworkConnectionService _networkConnectionService;
    private readonly IRegistryIO _registryIO;
    private readonly string _licenseRegistryPath;
    private readonly ILicenseWebApi _licenseWebApi;
    private readonly ILicenseService _licenseService;
    private readonly LocalLicenseStorageService _localLicenseStorageService;

    [ImportingConstructor]
    public LicenseReactivator(IEventAggregator eventAggregator, IRegistryIO registryIO,
      ILicenseWebApi licenseWebApi, ILicenseService licenseService, LocalLicenseStorageService localLicenseStorageService,
      [Import("STORED_LICENSE_REGISTRY_PATH")] string licenseRegistryPath, [Import(AllowDefault = true)] INetworkConnectionService networkConnectionService = null)
    {
      _eventAggregator = eventAggregator;
      // The network service import is optional; when the container supplies none, a new
      // NetworkConnectionService is used instead.
      _networkConnectionService = networkConnectionService ?? new NetworkConnectionService();
      _registryIO = registryIO;
      _licenseWebApi = licenseWebApi;
      _licenseRegistryPath = licenseRegistryPath;
      _licenseService = licenseService;
      _localLicenseStorageService = localLicenseStorageService;
    }

    #region internal methods

    /// Logs the failed reactivation response. Hardware related responses
    /// lead to a local-only reactivation; all others publish a reactivation
    /// failed event and an invalid registration event.
    private void DetermineReactivationOutcome(LicenseResponseEnum response)
    {
      var errorText = string.Format("Internal error: {0}", response);

      Logger.Warn("Reactivation failed: {0}", errorText);

      // Hardware related responses return before publishing anything, so subscribers never see a
      // failure event for them.
      if (response == LicenseResponseEnum.LicenseResponse_HardwareChanged || response == LicenseResponseEnum.LicenseResponse_HardwareId)
      {
        reactivateLicenseLocallyOnly();
        return;
      }

      _eventAggregator.GetEvent<ReactivationFailedEvent>().Publish(response.ToString());
      _eventAggregator.GetEvent<InvalidRegistrationEvent>().Publish(errorText);
    }

    /// Sets registry values so that the license is reactivated locally only
    /// and stored information is cleared on the next attempt.
    private void reactivateLicenseLocallyOnly()
    {
      Logger.Info("Reactivating license locally only.");
      _registryIO.WriteToRegistry(_licenseRegistryPath, "ReactivateLocallyOnly", string.Empty);
      _registryIO.WriteToRegistry(_licenseRegistryPath, "ClearExistingInformationOnNextAttempt", string.Empty);
    }

    #endregion

    public async Task<License> TryToReactivateAsync(License cachedLicense)
    {
      var licenseKey = _registryIO.ReadFromRegistry(_licenseRegistryPath, "LicenseKey");

      // An ineligible license is returned unchanged, before any event is published or server call
      // made.
      if (!shouldLicenseBeReturnedAsTruthfulPro(cachedLicense, licenseKey)) return cachedLicense;

      Logger.Info("Attempting license reactivation.");

      _eventAggregator.GetEvent<ReactivationAttemptInitiatedEvent>().Publish(EventArgs.Empty);
     
      var response = await ReactiveLicenseServerAsync(licenseKey).ConfigureAwait(false);

      var license = response.License;
      var responseEnum = response.ResponseEnum;

      // On failure the license carried by the response is returned instead of the cached one, and
      // local storage is not refreshed.
      if (responseEnum != LicenseResponseEnum.OK)
      {
        DetermineReactivationOutcome(responseEnum);
        return license;
      }

      // Local storage is refreshed before the success event is published.
      _localLicenseStorageService.RefreshLicenseState(license);
      _eventAggregator.GetEvent<ReactivationSucceededEvent>().Publish(EventArgs.Empty);

      return license;
    }

    private async Task<LicenseResponse> ReactiveLicenseServerAsync(string licenseKey)
    {
      // The registry read and the blocking web calls run on a task started by
      // Task.Factory.StartNew, and ConfigureAwait(false) keeps the continuation off the caller's
      // context.
      var task = Task.Factory.StartNew(() =>
      {
        var seatCode = _registryIO.ReadFromRegistry(_licenseRegistryPath, "SeatCode");

        // A stored seat code is removed through the web API before checkout; with no seat code,
        // checkout runs directly.
        if (!string.IsNullOrEmpty(seatCode))
        {
          Logger.Info("Checking in existing seat.");
          _licenseWebApi.RemoveActivation(seatCode);
        }

        Logger.Info("Reactivating license.");

        return _licenseService.CheckOutLicense(licenseKey);
      });

      return await task.ConfigureAwait(false);
    }

    /// <summary>
    /// Determines if the cached license qualifies for a reactivation attempt
    /// </summary>
    /// <param name="cachedLicense"></param>
    /// <param name="licenseKey"></param>
    /// <returns></returns>
    private bool shouldLicenseBeReturnedAsTruthfulPro(License cachedLicense, string licenseKey)
    {
      // Checks run in this order: null license, license type, network connection, then key. For
      // example, a connected Pro license with an empty key returns false.
      if (cachedLicense == null) return false;
      if (cachedLicense.LicenseType != License.LicenseTypeEnum.LicenseType_Pro &&
          cachedLicense.LicenseType != License.LicenseTypeEnum.LicenseType_ProTrial) return false;
      // without a network connection the server cannot be reached
      if (!_networkConnectionService.IsConnected()) return false;
      return !string.IsNullOrEmpty(licenseKey);
    }
  }
}
