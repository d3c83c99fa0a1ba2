/*
 * Code-behind for a proxy settings dialog. PasswordBox.Password is not a dependency property, so
 * the password is mirrored through the Password dependency property: typing copies the box into
 * the property, and setting the property copies it back into the box. Clicking Save sets
 * DialogResult to true.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.License.Windows.Views
{
	public partial class ProxySettingsWindow : Window
	{
		public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
			"Password",
			typeof(string),
			typeof(ProxySettingsWindow),
			new PropertyMetadata(PasswordPropertyChangedCallback));

		public string Password
		{
			get { return (string) GetValue(PasswordProperty); }
			set { SetValue(PasswordProperty, value); }
		}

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

		public ProxySettingsWindow()
		{
			InitializeComponent();
			HttpTextBox.Focus();
		}

		private void SaveButtonClickHandler(object sender, RoutedEventArgs e)
		{
			// On a window shown with ShowDialog, setting DialogResult closes it, and ShowDialog
			// returns true.
			DialogResult = true;
		}

		private void PasswordBoxChangedHandler(object sender, RoutedEventArgs e)
		{
			Password = PasswordTextBox.Password;
		}

		private static void PasswordPropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			ProxySettingsWindow val = obj as ProxySettingsWindow;
			if (val == null)
			{
				return;
			}
			// The box is written only when the two values differ. After typing, the callback finds
			// them equal, so nothing is written back and no further change event is raised.
			if (!string.Equals(val.PasswordTextBox.Password, val.Password))
			{
				val.PasswordTextBox.Password = val.Password;
			}
		}
	}
}
