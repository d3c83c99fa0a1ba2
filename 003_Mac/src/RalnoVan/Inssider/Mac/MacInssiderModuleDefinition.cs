/*
 * Exports an IModuleDefinition through MEF for the Mac module; its Initialize is empty, so loading
 * it adds no setup.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.WiFi.Xamarin.Mac;

namespace RalnoVan.Inssider.Mac
{
    [Export(typeof (IModuleDefinition))]
    public class MacInssiderModuleDefinition : IModuleDefinition
    {
        public void Initialize()
        {
        }
    }
}
