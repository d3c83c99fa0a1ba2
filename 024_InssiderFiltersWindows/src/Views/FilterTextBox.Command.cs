using System;
using System.Windows;
using System.Windows.Input;

namespace Inssider.Filters.Windows.Views
{
    public partial class FilterTextBox
    {
        public FilterTextBox()
        {
            InitializeComponent();
            searchTextBox.Search += (sender, args) => ExecuteCommand();
        }

        /// <summary>
        /// Follows the bound command's CanExecute, as a command source does.
        /// </summary>
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filterTextBox = (FilterTextBox)d;
            if (e.OldValue is ICommand oldCommand)
            {
                oldCommand.CanExecuteChanged -= filterTextBox.HandleCanExecuteChanged;
            }
            if (e.NewValue is ICommand newCommand)
            {
                newCommand.CanExecuteChanged += filterTextBox.HandleCanExecuteChanged;
            }
            filterTextBox.HandleCanExecuteChanged(filterTextBox, EventArgs.Empty);
        }

        private void HandleCanExecuteChanged(object sender, EventArgs e)
        {
            IsEnabled = Command == null || (Command is RoutedCommand routedCommand
                ? routedCommand.CanExecute(CommandParameter, CommandTarget)
                : Command.CanExecute(CommandParameter));
        }

        /// <summary>
        /// A search in the box runs the command with the command parameter (on the command target, for a routed command).
        /// </summary>
        private void ExecuteCommand()
        {
            if (Command is RoutedCommand routedCommand)
            {
                routedCommand.Execute(CommandParameter, CommandTarget);
            }
            else if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
