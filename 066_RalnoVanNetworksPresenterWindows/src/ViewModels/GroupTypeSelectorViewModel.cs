/*
 * Turns a group type button press into a grouping change. The command parses its parameter into a
 * GroupType and closes the group details pane through the lazily imported synchronizer. It then
 * passes the type to the selected-group-type synchronizer, tagged as coming from the buttons.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  [Export]
	public class GroupTypeSelectorViewModel : NotificationObject
	{
		private readonly IEventAggregator _eventAggregator;
		private readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
		[Import]
		private Lazy<IGroupDetailsSynchronizer> _groupDetailsSynchronizer;
		private Microsoft.Practices.Prism.Commands.DelegateCommand<object> _groupTypeSelectedCommand;
		public Microsoft.Practices.Prism.Commands.DelegateCommand<object> ItsGroupTypeSelectedCommand
		{
			get { return _groupTypeSelectedCommand; }
			private set { _groupTypeSelectedCommand = value; }
		}

		private GroupType _selectedGroupType;

		[ImportingConstructor]
		public GroupTypeSelectorViewModel(IEventAggregator eventAggregator, ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
		{
			_eventAggregator = eventAggregator;
			_selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
			// Starts from the synchronizer's current type, so the field matches it before any
			// button is pressed.
			_selectedGroupType = selectedGroupTypeSynchronizer.ItsSelectedGroupType;
			ItsGroupTypeSelectedCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(SelectGroupType);
		}

		/// <summary>
		/// A button's group type (the value or its name) becomes the grouping every table and menu shows; the details
		/// pane, which shows a group of the grouping left, closes.
		/// </summary>
		private void SelectGroupType(object groupType)
		{
			// Parsing the ToString text accepts either a GroupType value or its name, so "Radio"
			// gives GroupType.Radio. A null parameter throws NullReferenceException, and an
			// unknown name throws ArgumentException.
			_selectedGroupType = (GroupType)System.Enum.Parse(typeof(GroupType), groupType.ToString());
			// Reading Value creates the details synchronizer on first use.
			_groupDetailsSynchronizer.Value.Close();
			_selectedGroupTypeSynchronizer.SynchronizeWithGroupType(_selectedGroupType, GroupTypeSelectionSourceType.Buttons);
		}
	}
}
