/*
 * Holds two bindable dashboard values: whether a network-data group is selected and which group
 * type applies. Each setter raises a property-change notification only when the stored value
 * actually differs.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Winssider.ViewModels
{
	/// <summary>
	/// Registers the class as an export, so MEF composition can supply it wherever it is imported.
	/// </summary>
	[Export]
	public class DashboardViewModel : NotificationObject
	{
		#region Fields
		private readonly IEventAggregator eventAggregator;
		private readonly SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer;
		private bool itsNetworkDataGroupSelectedFlag;
		private GroupType itsNetworkDataGroupType;

		#endregion Fields
		
		public bool ItsNetworkDataGroupSelectedFlag
		{
			get { return itsNetworkDataGroupSelectedFlag; }
			set
			{
				// Same-value assignments are ignored, so bound views don't refresh redundantly or
				// loop through two-way bindings.
				if (itsNetworkDataGroupSelectedFlag != value)
				{
					itsNetworkDataGroupSelectedFlag = value;
					NotifyPropertyChanged(() => ItsNetworkDataGroupSelectedFlag);
				}
			}
		}

		public GroupType ItsNetworkDataGroupType
		{
			get { return itsNetworkDataGroupType; }
			set
			{
				// Same rule as the flag: notify only on an actual change of group type.
				if (itsNetworkDataGroupType != value)
				{
					itsNetworkDataGroupType = value;
					NotifyPropertyChanged(() => ItsNetworkDataGroupType);
				}
			}
		}
	}
}
