using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Windows.ViewModels
{
	/// <summary>
	/// View model of the channels selection panel: the panel shows while ItsShowChannelsSelectionViewFlag is set.
	/// </summary>
	[Export]
	public class ChannelsSelectionViewModel : NotificationObject
	{
		private bool _itsShowChannelsSelectionViewFlag;

		public bool ItsShowChannelsSelectionViewFlag
		{
			get { return _itsShowChannelsSelectionViewFlag; }
			set
			{
				if (_itsShowChannelsSelectionViewFlag == value)
					return;
				_itsShowChannelsSelectionViewFlag = value;
				RaisePropertyChanged(() => ItsShowChannelsSelectionViewFlag);
			}
		}
	}
}
