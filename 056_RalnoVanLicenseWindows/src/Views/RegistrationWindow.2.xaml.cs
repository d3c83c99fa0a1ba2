/*
 * Exposes the registration window's state as dependency properties, so XAML can bind and style it:
 * whether registration is being attempted, whether it has completed and whether the entered user
 * info is valid. MEF exports the window under its own type. It also keeps a notification
 * storyboard, a closing flag and view models for the deactivation and proxy settings windows. A
 * write-only style setter merges one extra resource dictionary.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media.Animation;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.License.Windows.ViewModels;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// Interaction logic for RegistrationWindow.xaml
    /// </summary>
    [Export]
    public partial class RegistrationWindow : Window
    {
        /// <summary>
        /// Like the other two bool properties here, it is registered without metadata, so its value
        /// starts false until set.
        /// </summary>
        public static readonly DependencyProperty AttemptingRegistrationProperty = DependencyProperty.Register("AttemptingRegistration", typeof(bool), typeof(RegistrationWindow));

        /// <summary>
        /// Gets/sets a bool indicating if registration is attempting to be validated at present
        /// </summary>
        public bool AttemptingRegistration
        {
            get { return (bool)GetValue(AttemptingRegistrationProperty); }
            set { SetValue(AttemptingRegistrationProperty, value); }
        }

        //We use this to indicate that registration was completed.
        public static readonly DependencyProperty RegistrationCompletedProperty = DependencyProperty.Register("RegistrationCompleted", typeof(bool), typeof(RegistrationWindow));
        public bool RegistrationCompleted
        {
            get { return (bool)GetValue(RegistrationCompletedProperty); }
            set { SetValue(RegistrationCompletedProperty, value); }
        }

        public static readonly DependencyProperty UserRegistrationInfoValidProperty = DependencyProperty.Register("UserRegistrationInfoValid", typeof(bool), typeof(RegistrationWindow));
        /// <summary>
        /// Gets/sets a bool indicating whether the user's registration info is valid
        /// </summary>
        public bool UserRegistrationInfoValid
        {
            get { return (bool)GetValue(UserRegistrationInfoValidProperty); }
            set { SetValue(UserRegistrationInfoValidProperty, value); }
        }

        /// <summary>
        /// Readonly, so it can be assigned only in a constructor or initializer.
        /// </summary>
        private readonly Storyboard _notificationStoryboard;
        private bool _closing;
        private DeactivationWindowViewModel _deactivationWindowVM;
        private ProxySettingsWindowViewModel _proxySettingsWindowVM;

        #region Set Resources

        
        /// <summary>
        /// Write-only. Unlike the list setters on the other windows, it does no duplicate check, so
        /// setting the same path twice merges that dictionary twice.
        /// </summary>
        public string ItsCustomStyle
        {
            set
            {
                // Null, empty or whitespace values are ignored and the resources stay as they are.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // The value must be a relative path; an absolute URI string makes this
                    // constructor throw.
                    var urlResourceDictionary = new Uri(value, UriKind.Relative);
                    Resources.MergedDictionaries.Add(Application.LoadComponent(urlResourceDictionary) as ResourceDictionary);
                }
            }
        }

        #endregion
    }
}
