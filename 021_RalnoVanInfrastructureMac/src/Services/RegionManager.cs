/*
 * MEF-exported part of a region manager that receives an optional shell window and keeps a main
 * view.
 */
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Infrastructure.Mac.Services
{
    [Export]
    public partial class RegionManager : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// With AllowDefault the field stays null when no "Shell" export exists.
        /// </summary>
        [Import("Shell", AllowDefault = true, AllowRecomposition = true)]
        private NSWindow _shell;

		private NSView _mainView;
	}
}
