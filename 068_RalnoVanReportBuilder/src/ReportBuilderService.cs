/*
 * Registers a report provider by appending, to the delegate's own lists, a menu item that wraps
 * the delegate and a record linking "MenuRegion" to ModeShell. The lists live on the delegate, so
 * the caller's delegate object carries the registration.
 */
using Microsoft.Practices.Prism.Regions;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Utilities.PrismUtils;
using System.ComponentModel.Composition;

namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Exported through MEF under the interface type, so consumers receive this class by import
    /// rather than constructing it.
    /// </summary>
    [Export(typeof(IReportBuilderService))]
    public class ReportBuilderService : IReportBuilderService
    {
        #region members

        [Import]
        private IRegionManager regionManager;
        [Import]
        private IUnilyticsLogger unilytics;

        #endregion

        #region public methods

        public void AddReportProvider(IReportDelegate reportDelegate, IReportControlsHost reportControlsHost = null)
        {
            #region attributes

            #region region addition

            RegionAddition regionAddition = new RegionAddition();

            regionAddition.RegionName = "MenuRegion";
            regionAddition.Object = new GenerateReportMenuItem(reportDelegate);

            // reportDelegate must not be null, since its list is dereferenced here; each call
            // appends another entry, so registering the same delegate twice yields two menu items.
            reportDelegate.RegionAdditions.Add(regionAddition);

            #endregion

            #region region association

            RegionAssociation menuRegionAssociation = new RegionAssociation();

            menuRegionAssociation.RegionName = "MenuRegion";
            // Ties the MenuRegion association to the ModeShell type as its parent.
            menuRegionAssociation.ParentType = typeof(ModeShell);

            reportDelegate.RegionAssociations.Add(menuRegionAssociation);

            #endregion

            #endregion
        }

        #endregion
    }
} 
