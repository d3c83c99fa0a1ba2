/*
 * Code-behind for a WPF deactivation dialog that closes itself when its DeactivationCompleted
 * dependency property changes value, in either direction. The property-changed callback performs
 * the close. Caller-supplied resource dictionaries can be merged into the window's resources, and
 * keyboard focus starts in the entry box.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.License.Windows.Views
{
	public partial class DeactivationWindow : Window
	{
		public static readonly DependencyProperty DeactivationCompletedProperty = DependencyProperty.Register(
			"DeactivationCompleted",
			typeof(bool),
			typeof(DeactivationWindow),
			new PropertyMetadata(DeactivationCompletedPropertyChangedCallback));

		public bool DeactivationCompleted
		{
			get { return (bool) GetValue(DeactivationCompletedProperty); }
			set { SetValue(DeactivationCompletedProperty, value); }
		}

		/// <summary>
		/// Write-only, and each item is merged only if absent, so assigning the same dictionaries
		/// again adds no duplicates.
		/// </summary>
		public Collection<ResourceDictionary> ItsCustomResourceDictionaries
		{
			set
			{
				foreach (ResourceDictionary item in value)
				{
					if (!Resources.MergedDictionaries.Contains(item))
					{
						Resources.MergedDictionaries.Add(item);
					}
				}
			}
		}

		public DeactivationWindow()
		{
			InitializeComponent();
			// Focus is set only after InitializeComponent, since the named controls exist from
			// that point.
			DeactivateEntryBox.Focus();
		}

		private static void DeactivationCompletedPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			DeactivationWindow window = (DeactivationWindow)obj;
			if (window != null)
			{
				window.Close();
			}
		}
	}
}
