/*
 * Window code-behind that binds the updater view model as its DataContext. Both buttons only close
 * the window, and closing reactivates the owner. Assigning a non-null ItsCustomStyle merges the
 * resource dictionary and then shows this window through RalnoVanWindow.ShowDialog. Because of
 * this, ViewModel and Owner should be set before the style.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.WiFi.Windows.ViewModel;
using RalnoVan.Infrastructure.Views;
using Microsoft.Win32;

namespace RalnoVan.WiFi.Windows.Views
{
    /// <summary>
    /// Interaction logic for OuiUpdaterWindow.xaml
    /// </summary>
    public partial class OuiUpdaterWindow : Window
    {
        private OuiUpdaterViewModel _viewModel;

        public string ItsCustomStyle
        {
            set
            {
                if (value != null)
                {
                    // The value must be a relative URI to a XAML file whose root is a
                    // ResourceDictionary, or the cast throws.
                    var resourceDictionary = (ResourceDictionary)Application.LoadComponent(new Uri(value, UriKind.Relative));
                    if (resourceDictionary != null)
                    {
                        Resources.MergedDictionaries.Add(resourceDictionary);
                        RalnoVanWindow.ShowDialog(this);
                    }
                }
            }
        }

        public OuiUpdaterViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                // Setting DataContext lets the XAML bindings resolve against the view model's
                // notifying properties.
                DataContext = value;
            }
        }

        public OuiUpdaterWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Owner must be set, or this throws while the window is closing.
            Owner.Activate();
        }

        private void ButtonBase_OnClickCancel(object sender, RoutedEventArgs e)
        {
            // Both buttons close the window the same way, and no DialogResult is set.
            Close();
        }

        private void ButtonBase_OnClickOK(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
