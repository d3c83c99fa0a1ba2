/*
 * Exposes BaseLeanalyticsLogger to MEF composition as an ILeanalyticsLogger export, adding no
 * members of its own.
 */
using RalnoVan.Inssider.Services;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export(typeof(ILeanalyticsLogger))]
    public class WindowsLeanalyticsLogger : BaseLeanalyticsLogger
    {
    }
}
