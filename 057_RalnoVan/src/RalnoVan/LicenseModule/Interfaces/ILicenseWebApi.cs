/*
 * Contract for the licensing web calls: configure an API key, remove an activation, fetch remote
 * licence details and set a product key's details.
 */
using System;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    public interface ILicenseWebApi
    {
        void ConfigureProductInfo(string apiKey);

        string RemoveActivation(string activationId);

        /// <summary>
        /// The returned pair has the same type that ILicenseFeatureInjector.InjectFeatures takes as
        /// its product details.
        /// </summary>
        Tuple<string, RemoteDetails> GetRemoteLicenseDetails(string appVersionId, string productKey);

        string SetDetails(string pkeyId, int numActs, string email, string[] featureNames, string[] featureValues);
    }
}
