/*
 * Wraps a parameterless action and an optional guard as an ICommand for binding; both ignore the
 * command parameter, and the enabled state is only re-queried when a caller invokes
 * RaiseCanExecuteChanged.
 */
namespace RalnoVan.Inssider
{
	using System;

	using System.Windows.Input;


	public class DelegateCommand : ICommand
	{

		private readonly Action execute2;

		private readonly Func<bool> canExecute2;



		public DelegateCommand(Action execute) : this(execute, null)
		{



		}

		public DelegateCommand(Action execute, Func<bool> canExecute)
		{

			if (execute == null)
			{

				throw new ArgumentNullException("execute");

			}

			execute2 = execute;

			canExecute2 = canExecute;

		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{

			if (canExecute2 != null)
			{

				return canExecute2();

			}

			// No guard means the command is always enabled.
			return true;

		}

		public void Execute(object parameter)
		{

			execute2();

		}

		public void RaiseCanExecuteChanged()
		{

			if (CanExecuteChanged != null)
			{

				CanExecuteChanged(this, EventArgs.Empty);

			}

		}

	}

}
