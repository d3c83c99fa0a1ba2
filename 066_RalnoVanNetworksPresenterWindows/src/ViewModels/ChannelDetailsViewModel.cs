/*
 * Holds three values for one channel: its number, an air-time percentage and an optional maximum
 * RSSI, in a class that MEF exports for a composition container to supply.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// With no contract given, the export's contract is this class's own type, so importers ask for
	/// ChannelDetailsViewModel directly.
	/// </summary>
	[Export]
	public class ChannelDetailsViewModel : NotificationObject
	{
		#region Private Readonly Variables

		readonly IEventAggregator _eventAggregator;
		readonly ScanningStateModel _scanningStateModel;

		#endregion // End Private Readonly Variables

		#region Private Variables

		uint _itsChannel;
		SubscriptionToken airTimePercentageExceededToken;
		double _itsAirTimePercentage = 0;
		/// <summary>
		/// Nullable, so having no reading can be told apart from a reading of zero.
		/// </summary>
		float? _itsMaxRssi;

		#endregion // End Private Variables

		#region Public Properties

		public uint ItsChannel {
			get {
				return _itsChannel;
			}
			set {
				_itsChannel = value;
			}
		}

		/// <summary>
		/// The setter stores the value as given, with no range check.
		/// </summary>
		public double ItsAirTimePercentage {
			get {
				return this._itsAirTimePercentage;
			}

			set {
				this._itsAirTimePercentage = value;
			}
		}

		public float? ItsMaxRssi {
			get {
				return this._itsMaxRssi;
			}

			set {
				this._itsMaxRssi = value;
			}
		}

		#endregion // End Public Properties
	}
}
