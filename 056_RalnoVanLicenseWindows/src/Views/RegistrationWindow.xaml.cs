/*
 * Code-behind for a WPF license registration window. It filters and reformats what is typed into
 * the license box and pushes the text to its binding source on each key release. It reacts to
 * three bound boolean dependency properties: AttemptingRegistration and UserRegistrationInfoValid
 * share one callback that starts or stops a notification storyboard and sets the Register button's
 * enabled state and caption, while RegistrationCompleted closes the window. The deactivation and
 * proxy-settings buttons hide this window, show a modal child window that gets this window's
 * merged dictionaries and a view model from a property, and then show this window again.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using RalnoVan.License.Windows.Helpers;
using RalnoVan.License.Windows.ViewModels;

namespace RalnoVan.License.Windows.Views
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Storyboard type does not implement IDisposable")]
    [Export]
    public partial class RegistrationWindow
    {
        /// <summary>
        /// Write-only. A non-null value is loaded as a relative URI to a ResourceDictionary and
        /// appended to the merged dictionaries, so its keys take precedence over earlier ones.
        /// These dictionaries are also passed on to the child windows.
        /// </summary>
        public string ItsCustomStyle
        {
            set
            {
                if(value == null) return;

                var dictionary = (ResourceDictionary)Application.LoadComponent(new Uri(value, UriKind.Relative));

                if(dictionary == null) return;

                Resources.MergedDictionaries.Add(dictionary);
            }
        }

        public static readonly DependencyProperty AttemptingRegistrationProperty = DependencyProperty.Register("AttemptingRegistration", typeof(bool), typeof(RegistrationWindow), new FrameworkPropertyMetadata(new PropertyChangedCallback(AttemptingRegistrationPropertyChangedCallback)));
        public static readonly DependencyProperty RegistrationCompletedProperty = DependencyProperty.Register("RegistrationCompleted", typeof(bool), typeof(RegistrationWindow), new PropertyMetadata(new PropertyChangedCallback(RegistrationCompletedPropertyChangedCallback)));
        /// <summary>
        /// This property reuses the attempting-registration callback, so a change in validity also
        /// re-evaluates whether the Register button is enabled.
        /// </summary>
        public static readonly DependencyProperty UserRegistrationInfoValidProperty = DependencyProperty.Register("UserRegistrationInfoValid", typeof(bool), typeof(RegistrationWindow), new PropertyMetadata(new PropertyChangedCallback(AttemptingRegistrationPropertyChangedCallback)));
        /// <summary>
        /// Found in the constructor and begun or stopped with this window as its controlling
        /// target.
        /// </summary>
        readonly Storyboard _notificationStoryboard;

        public bool AttemptingRegistration
        {
            get { return (bool)GetValue(AttemptingRegistrationProperty); }
            set { SetValue(AttemptingRegistrationProperty, value); }
        }

        public bool RegistrationCompleted
        {
            get { return (bool)GetValue(RegistrationCompletedProperty); }
            set { SetValue(RegistrationCompletedProperty, value); }
        }

        public bool UserRegistrationInfoValid
        {
            get { return (bool)GetValue(UserRegistrationInfoValidProperty); }
            set { SetValue(UserRegistrationInfoValidProperty, value); }
        }

        internal DeactivationWindowViewModel DeactivationViewModel { get; set; }
        
        internal ProxySettingsWindowViewModel ProxySettingsViewModel { get; set; }

        private static void RegistrationCompletedPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var window = (RegistrationWindow)sender;
            // Only a change to true closes the window. Setting the property to false does nothing.
            if (!window.RegistrationCompleted) return;
            window.Close();
        }
        
        public RegistrationWindow()
        {
            InitializeComponent();
            LicenseTextBox.Focus();
            // FindResource throws if no NotificationStoryboard resource is found from the button
            // upward, so construction fails instead of leaving the field null.
            _notificationStoryboard = (Storyboard)RegisterButton.FindResource("NotificationStoryboard");
            ApplyTemplate();
        }

        private void LicenseTextBoxOnPreviewTextInput(object sender, TextCompositionEventArgs textCompositionEventArgs)
        {
            if (!(sender is TextBox)) return;

            // Typed text with any character other than a digit or hyphen is rejected before it
            // reaches the box. For example, "7a" is blocked, while "7-" passes.
            if (IsTextInvalid(textCompositionEventArgs.Text)) textCompositionEventArgs.Handled = true;
        }

        private bool IsTextInvalid(string text)
        {
            var regex = new Regex("[^0-9-]+");
            return regex.IsMatch(text);
        }

        private void LicenseTextBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            var caretIndex = LicenseTextBox.CaretIndex;

            var previousText = LicenseTextBox.Text;

            // When Format returns the same text, the method returns early, which also ends the
            // change raised by assigning Text below.
            var currentText = LicenseKeyFormatter.Format(previousText);

            if (currentText == previousText) return;

            // The handler is detached while Text is reassigned so that the assignment does not
            // re-enter this method.
            LicenseTextBox.TextChanged -= LicenseTextBoxOnTextChanged;

            // If formatting did not shorten the text and the character just before the caret is
            // now a hyphen, the caret moves past it. For example, if Format turned "12345" into
            // "1234-5", caret 5 would find '-' at index 4 and move to 6, after the 5.
            if (currentText.Length >= previousText.Length && caretIndex > 0)
            {
                if (currentText[caretIndex - 1] == '-')
                {
                    caretIndex += 1;
                }
            }

            LicenseTextBox.Text = currentText;

            // A zero-length selection places the caret without selecting any text.
            LicenseTextBox.Select(caretIndex, 0);

            LicenseTextBox.TextChanged += LicenseTextBoxOnTextChanged;
        }

        /// <summary>
        /// Prevents the enter key from triggering the Register button via its "binding" IsDefault="True".
        /// </summary>
        private void LicenseTextBoxOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Enter)
            {
                keyEventArgs.Handled = true;
            }
        }

        private void HyperlinkClick(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link's URI through the shell. Marking the event handled keeps WPF from
            // navigating itself.
            Process.Start(e.Uri.ToString());
            e.Handled = true;
        }

        /// <summary>
        /// Pushes the license key typed so far to its binding source.
        /// </summary>
        private void LicenseTextBoxOnKeyUp(object sender, KeyEventArgs e)
        {
            var expression = LicenseTextBox.GetBindingExpression(TextBox.TextProperty);
            
            // The expression is null when the Text property has no binding, and then nothing is
            // pushed.
            if (expression != null)
            {
                expression.UpdateSource();
            }
        }
        
        private static void AttemptingRegistrationPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Uses a cast with "as" so that a sender which is not a RegistrationWindow is ignored.
            var window = sender as RegistrationWindow;
            if (window == null) return;

            window.RespondToAttemptingRegistrationPropertyChange();
        }

        private void RespondToAttemptingRegistrationPropertyChange()
        {
            if (AttemptingRegistration)
            {
                // Passing true makes the storyboard controllable, which the Stop(this) call below
                // needs in order to take effect.
                _notificationStoryboard.Begin(this, true);

                RegisterButton.IsEnabled = false;
                RegisterButton.Content = Properties.Resources.RegisteringButtonContent;
            }
            else
            {
                _notificationStoryboard.Stop(this);

                // Once the attempt ends, whether the button is enabled follows
                // UserRegistrationInfoValid.
                RegisterButton.IsEnabled = UserRegistrationInfoValid;
                RegisterButton.Content = Properties.Resources.RegisterButtonContent;
            }
        }

        private void DeactivateTrialButtonOnClickHandler(object s, RoutedEventArgs e)
        {
            var deactivationWindow = new DeactivationWindow
            {
                DataContext = DeactivationViewModel,
                Owner = this,
            };

            deactivationWindow.MergeResources(Resources.MergedDictionaries);

            // ShowDialog blocks until the deactivation window closes, so this window stays hidden
            // for exactly that time.
            Hide();
            deactivationWindow.ShowDialog();
            Show();
        }

        private void ProxySettingTriggerHandler(object s, RoutedEventArgs args)
        {
            var proxySettingsWindow = new ProxySettingsWindow
            {
                DataContext = ProxySettingsViewModel,
                Owner = this,
            };

            proxySettingsWindow.MergeResources(Resources.MergedDictionaries);

            // Same hide, modal show, and restore sequence as deactivation, here for the proxy
            // settings window.
            Hide();
            proxySettingsWindow.ShowDialog();
            Show();
        }
    }
}
