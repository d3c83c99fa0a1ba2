/*
 * Supplies the inherited registration provider with a data file path inside the running app
 * bundle's Contents/MonoBundle folder.
 */
using System;
using Foundation;
using RalnoVan.Inssider.Services;

namespace RalnoVan.Inssider.Mac
{
    public abstract class BaseRegistrationInfoProvider : BaseInssiderRegistrationInfoProvider
    {
        protected override string ItsDatFullPath { get { return String.Format("{0}/Contents/MonoBundle/TurboActivate.dat", NSBundle.MainBundle.BundlePath); } }
    }
}
