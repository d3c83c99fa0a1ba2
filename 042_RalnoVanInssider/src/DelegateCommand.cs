/*
 * Generic form of the command that casts each incoming parameter to T before handing it to the
 * action or guard; a missing guard leaves it always enabled.
 */
namespace RalnoVan.Inssider
{
	using System;

	using System.Windows.Input;


	public class DelegateCommand<T> : ICommand
	{

		private readonly Action<T> execute;

		private readonly Predicate<T> canExecute;



		public DelegateCommand(Action<T> execute) : this(execute, null)
		{



		}

		public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
		{

			if (execute == null)
			{

				throw new ArgumentNullException("execute");

			}

			this.execute = execute;

			this.canExecute = canExecute;

		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{

			if (canExecute != null)
			{

				// The cast runs here too, so a parameter of another type already fails when the
				// enabled state is queried.
				return canExecute((T)parameter);

			}

			return true;

		}

		public void Execute(object parameter)
		{

			execute((T)parameter);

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
