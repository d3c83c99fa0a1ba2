/*
 * Binds the selected segment of an AppKit segmented control both ways to an int property of a data
 * context, found by reflection. Binding subscribes to the context's PropertyChanged and the
 * control's Activated, and each handler copies the value across. Unbinding or disposal removes
 * both subscriptions.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using AppKit;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	public class SegmentedControlBinder : BinderBase
	{
		private readonly NSSegmentedControl _segmentedControl;
        private bool _enableUIThread;
        private PropertyInfo _propertyInfo;

		public SegmentedControlBinder(NSSegmentedControl segmentedControl, object dataContext) : base(dataContext)
		{
			_segmentedControl = segmentedControl;
		}

		/// <summary>
		/// Follows the named int property of the data context: the control selects the segment of
		/// its index, and a segment the user picks sets it.
		/// </summary>
		public void BindSelectedSegment(string propertyName)
		{
			// Unbinding first keeps a rebind from leaving a second pair of handlers attached.
			Unbind();
			// The context must implement INotifyPropertyChanged and the property must hold an int,
			// or the casts below throw.
			_propertyInfo = _dataContext.GetType().GetProperty(propertyName);
			((INotifyPropertyChanged)_dataContext).PropertyChanged += OnPropertyChanged;
			_segmentedControl.Activated += OnActivated;
			// Pushes the current value so the control matches before any event fires.
			_segmentedControl.SelectedSegment = (int)_propertyInfo.GetValue(_dataContext);
		}

		private void OnActivated(object sender, EventArgs e)
		{
			_propertyInfo.SetValue(_dataContext, (int)_segmentedControl.SelectedSegment);
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == _propertyInfo.Name)
			{
				_segmentedControl.SelectedSegment = (int)_propertyInfo.GetValue(_dataContext);
			}
		}

		private void Unbind()
		{
			// A null property marks the unbound state, so a second call, or a call before binding,
			// does nothing.
			if (_propertyInfo == null)
			{
				return;
			}
			((INotifyPropertyChanged)_dataContext).PropertyChanged -= OnPropertyChanged;
			_segmentedControl.Activated -= OnActivated;
			_propertyInfo = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Unbind();
			}
			base.Dispose(disposing);
		}
	}
}
