/*
 * Dialog for editing an alias. Enter or the complete button passes the text box contents to the
 * DataContext's finish command and closes the window. Escape or Cancel closes it without passing
 * anything. On load, focus moves to the text box.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for AliasWindow.xaml
    /// </summary>
    public partial class AliasWindow : Window, IDisposable
    {
        public AliasWindow()
        {
            InitializeComponent();

            // A preview handler runs before the text box sees the key, so Enter and Escape never
            // reach the text box or a default button.
            NewAliasTextBox.PreviewKeyDown += (o, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    var model = DataContext as AliasWindowViewModel;
                    // If the DataContext is not an AliasWindowViewModel, or it has no command,
                    // nothing is sent, but the window still closes.
                    model?.ItsFinishedAliasEditingCommand?.Execute(NewAliasTextBox.Text);
                    NewAliasTextBox.Text = "";
                    // Marking the key handled stops Enter or Escape from going on to other
                    // handlers after the window closes.
                    e.Handled = true;
                    Close();
                }
                else if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                    Close();
                }
            };

            CancelButton.Click += (o, e) => Close();

            EditCompleteButton.Click += (o, e) =>
            {
                var model = DataContext as AliasWindowViewModel;
                // Unlike the Enter path, this path leaves the text box contents in place.
                model?.ItsFinishedAliasEditingCommand?.Execute(NewAliasTextBox.Text);
                Close();
            };

            Loaded += AliasWindowLoaded;
        }
        /// <summary>
        /// Dispose(false) does nothing, so the finalizer has no cleanup to do.
        /// </summary>
        ~AliasWindow() => Dispose(false);

        private void AliasWindowLoaded(object sender, RoutedEventArgs e)
        {
            //this finds the NewAliasTextBox and forces it to regain focus. It defaults to the
            //completeButton which is undesireable
            var helper = new TextBoxFocusHelper();
            helper.MakeFocus(NewAliasTextBox);
        }

        public new void Dispose()
        {
            // Suppressing finalization first means the finalizer never runs once Dispose has been
            // called.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool pDisposing)
        {
            if (pDisposing)
            {
                // Unhooks the load handler, which was attached in the constructor.
                Loaded -= AliasWindowLoaded;
            }
        }
    }
}
