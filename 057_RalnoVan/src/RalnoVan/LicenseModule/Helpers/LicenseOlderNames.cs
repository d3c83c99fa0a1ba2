using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;

namespace RalnoVan.LicenseModule.Helpers
{
    using License = RalnoVan.LicenseModule.Models.License;

    /// <summary>
    /// The names the Windows registration handlers, the deactivation window and the licence reactivation
    /// and storage use for members the licence module holds under other names.
    /// </summary>
    public static class LicenseOlderNames
    {
        extension(License license)
        {
            public UserRegistrationInfo ToUserRegistrationInfo()
            {
                return license.ItsUserRegistrationInfo;
            }

            /// <summary>
            /// A licence of type None or Invalid is not activated.
            /// </summary>
            public ActivationStatusType ActivationStatusType
            {
                get
                {
                    return license.LicenseType == License.LicenseTypeEnum.None || license.LicenseType == License.LicenseTypeEnum.Invalid
                        ? ActivationStatusType.NotActivated
                        : ActivationStatusType.Success;
                }
            }

            public string ProductKey
            {
                get { return license.ItsUserRegistrationInfo?.ItsProductKey; }
            }
        }

        extension(LicenseResponseEnum response)
        {
            public string LicenseResponseToString()
            {
                return response.ToString();
            }
        }

        extension(RalnoVanLicenseActivator activator)
        {
            /// <summary>
            /// The cached licence of the registration's product key.
            /// </summary>
            public LicenseResponse CheckCachedLicense(UserRegistrationInfo registrationInfo, ILicenseFeatureExtractor licenseFeatureExtractor)
            {
                return activator.GetCachedLicense(registrationInfo?.ItsProductKey, licenseFeatureExtractor);
            }
        }

        extension(ILicenseService service)
        {
            /// <summary>
            /// A key, an enterprise key cookie included, is verified and checked out by registering it
            /// with the licence host.
            /// </summary>
            public LicenseResponse VerifyEnterpriseKeyCookie(string enterpriseKeyCookie)
            {
                return service.RegisterSilently(enterpriseKeyCookie);
            }

            public LicenseResponse CheckOutLicense(string licenseKey)
            {
                return service.RegisterSilently(licenseKey);
            }

            public LicenseResponse GetLicenseDetails()
            {
                return service.GetLicense();
            }

            /// <summary>
            /// Removes the activation from the machine.
            /// </summary>
            public void Clear()
            {
                service.DeactivateHard();
            }
        }

#pragma warning disable 618
        extension(RalnoVan.Infrastructure.Interfaces.INetworkConnectionService service)
        {
            public bool HasInternetConnectivity
            {
                get { return service.IsInternetConnectionAvailable(); }
            }
        }

        extension(RalnoVan.LicenseModule.Interfaces.INetworkConnectionService service)
        {
            public bool IsConnected()
            {
                return service.IsInternetConnectionAvailable();
            }
        }
#pragma warning restore 618
    }
}

namespace RalnoVan.LicenseModule
{
    using License = RalnoVan.LicenseModule.Models.License;

    /// <summary>
    /// The names the licence refresher uses for the network service and the registration handler.
    /// </summary>
    public static class LicenseRefreshNames
    {
#pragma warning disable 618
        extension(RalnoVan.Infrastructure.Interfaces.INetworkConnectionService service)
        {
            public bool IsOnline
            {
                get { return service.IsInternetConnectionAvailable(); }
            }
        }
#pragma warning restore 618

        extension(Models.BaseRegistrationHandler handler)
        {
            /// <summary>
            /// Checks the licence with the licence host again.
            /// </summary>
            public void ApplyLicense()
            {
                handler.RunImmediateGenuineCheck();
            }

            public License CheckLicense()
            {
                return handler.GetCachedLicense();
            }
        }
    }
}
