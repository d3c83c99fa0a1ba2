/*
 * Contract for injecting features from a basic feature list and a string paired with remote
 * details; it returns nothing.
 */
using System;
using System.Collections.Generic;
using RalnoVan.LicenseModule.Models;


namespace RalnoVan.LicenseModule.Interfaces
{
    public interface ILicenseFeatureInjector
    {
        void InjectFeatures(List<Feature> basicFeatures, Tuple<string, RemoteDetails> productDetails);
    }
}
