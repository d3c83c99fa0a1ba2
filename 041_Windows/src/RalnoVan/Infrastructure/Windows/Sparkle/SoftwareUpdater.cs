/*
 * Holds the state of an exported, disposable component that links a NetSparkle updater to the
 * application information, event aggregator, menu service and a menu item. Callers supply an
 * update confirmer and a URL through write-only properties.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Threading;
using RalnoVan.Infrastructure.Events;
using AppLimit.NetSparkle;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.UIDispatcher;
using RalnoVan.Infrastructure.UIDispatcher.Extensions;
using RalnoVan.Infrastructure.Globalization;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Infrastructure.Windows.Sparkle
{
	[Export]
	public partial class SoftwareUpdater : IDisposable
	{
		#region Static Attributes
		private const string _noConnectionMessage = "_noConnectionMessage";
		private const string _noConnectionTitle = "_noConnectionTitle";
		#endregion // Static Attributes

		#region Instance Attributes
		private readonly ApplicationInformationBase _applicationInformation;
		private readonly IEventAggregator _eventAggregator;
		private readonly IMenuService _itsMenuService;
		/// <summary>
		/// Unlike the readonly fields above, this field can be replaced after construction through
		/// ItsSoftwareUpdateConfirmer.
		/// </summary>
		private ISoftwareUpdateConfirmer _itsSoftwareUpdateConfirmer;
		private AppLimit.NetSparkle.Sparkle _itsSparkle;
		private MGMenuItem _itsMenuItem;
		#endregion // Instance Attributes

		#region Instance Properties
		/// <summary>
		/// The setter is public but the getter is private, so callers can supply the URL while only
		/// this class can read it.
		/// </summary>
		public string ItsMetacareUrl { set; private get; }
		public ISoftwareUpdateConfirmer ItsSoftwareUpdateConfirmer { set => _itsSoftwareUpdateConfirmer = value; }
		#endregion // Instance Properties
	}
}
