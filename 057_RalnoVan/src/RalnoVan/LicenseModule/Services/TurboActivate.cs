// Stand-in for the TurboActivate licence host binding (not served by any registry here): it sends nothing anywhere and always refuses.
using System;
using wyDay.TurboActivate;

namespace RalnoVan.LicenseModule.Services
{
    /// <summary>
    /// Licence host that never activates: no key is accepted, no trial is granted and no
    /// activation is genuine. Written from the calls of RalnoVanLicenseActivator and
    /// LicenseInteractionService; it keeps no state and contacts no server.
    /// </summary>
    public class TurboActivate
    {
        public TurboActivate(string versionGuid, string productDetailsFile)
        {
        }

        /// <summary>
        /// The proxy is accepted and ignored, since nothing is sent anywhere.
        /// </summary>
        public static void SetCustomProxy(string proxy)
        {
        }

        public bool IsActivated()
        {
            return false;
        }

        public IsGenuineResult IsGenuine()
        {
            return IsGenuineResult.NotGenuine;
        }

        public IsGenuineResult IsGenuine(uint daysBetweenChecks, uint graceDaysOnInetErr, bool skipOffline, bool offlineShowInetErr)
        {
            return IsGenuineResult.NotGenuine;
        }

        /// <summary>
        /// The key is refused, so nothing is saved.
        /// </summary>
        public bool CheckAndSavePKey(string productKey, TA_Flags flags)
        {
            return false;
        }

        public void Activate(string extraData)
        {
            throw new InvalidProductKeyException();
        }

        public void Deactivate(bool eraseProductKey)
        {
            throw new TurboActivateException("The product is not activated.");
        }

        public string GetPKey()
        {
            throw new TurboActivateException("No product key is stored.");
        }

        public string GetFeatureValue(string featureName)
        {
            throw new TurboActivateException("The product is not activated.");
        }

        /// <summary>
        /// Nothing is activated, so every feature answers its default.
        /// </summary>
        public string GetFeatureValue(string featureName, string defaultValue)
        {
            return defaultValue;
        }

        public void UseTrial(TA_Flags flags, string extraData)
        {
            throw new NoMoreTrialsAllowedException();
        }

        public uint TrialDaysRemaining(TA_Flags useTrialFlags)
        {
            return 0;
        }

        public void ExtendTrial(string trialExtension, TA_Flags useTrialFlags)
        {
            throw new TrialExtExpiredException();
        }
    }

    /// <summary>
    /// Base of the licence host's refusals.
    /// </summary>
    public class TurboActivateException : Exception
    {
        public TurboActivateException()
            : base("The licence host refused the request.")
        {
        }

        public TurboActivateException(string message)
            : base(message)
        {
        }
    }

    public class ProductDetailsException : TurboActivateException
    {
        public ProductDetailsException() : base("The product details are missing or invalid.") { }
    }

    public class InvalidProductKeyException : TurboActivateException
    {
        public InvalidProductKeyException() : base("The product key is invalid.") { }
    }

    public class InternetException : TurboActivateException
    {
        public InternetException() : base("The activation server could not be reached.") { }
    }

    public class PkeyMaxUsedException : TurboActivateException
    {
        public PkeyMaxUsedException() : base("The product key has no activations left.") { }
    }

    public class PkeyRevokedException : TurboActivateException
    {
        public PkeyRevokedException() : base("The product key has been revoked.") { }
    }

    public class DateTimeException : TurboActivateException
    {
        public DateTimeException() : base("The system date and time are not valid.") { }
    }

    public class NoMoreTrialsAllowedException : TurboActivateException
    {
        public NoMoreTrialsAllowedException() : base("No trial is allowed.") { }
    }

    public class TrialExpiredException : TurboActivateException
    {
        public TrialExpiredException() : base("The trial has expired.") { }
    }

    public class AlreadyVerifiedTrialException : TurboActivateException
    {
        public AlreadyVerifiedTrialException() : base("A verified trial was already used.") { }
    }

    public class TrialExtUsedException : TurboActivateException
    {
        public TrialExtUsedException() : base("The trial extension was already used.") { }
    }

    public class TrialExtExpiredException : TurboActivateException
    {
        public TrialExtExpiredException() : base("The trial extension has expired.") { }
    }
}
