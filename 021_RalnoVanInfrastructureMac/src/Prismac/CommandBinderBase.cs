using System;
using System.Windows.Input;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	/// <summary>
	/// Binds a control to an ICommand property of the data context: the control is enabled while
	/// the command can execute, and activating it executes the command.
	/// </summary>
	public abstract class CommandBinderBase : BinderBase
	{
		private ICommand _command;

		protected CommandBinderBase(object dataContext) : base(dataContext)
		{
		}

		protected ICommand ItsCommand
		{
			get { return _command; }
		}

		/// <summary>
		/// Reads the named ICommand property of the data context and follows it.
		/// </summary>
		public void BindCommand(string commandPropertyName)
		{
			Unbind();
			var property = _dataContext.GetType().GetProperty(commandPropertyName);
			if (property == null)
			{
				throw new ArgumentException("No property " + commandPropertyName + " on " + _dataContext.GetType().Name, nameof(commandPropertyName));
			}
			_command = (ICommand)property.GetValue(_dataContext);
			_command.CanExecuteChanged += OnCanExecuteChanged;
			AttachControl();
			SetControlEnabled(_command.CanExecute(null));
		}

		protected abstract void AttachControl();

		protected abstract void DetachControl();

		protected abstract void SetControlEnabled(bool enabled);

		/// <summary>
		/// Called when the control is activated.
		/// </summary>
		protected void OnActivated(object sender, EventArgs e)
		{
			if (_command != null && _command.CanExecute(null))
			{
				_command.Execute(null);
			}
		}

		private void OnCanExecuteChanged(object sender, EventArgs e)
		{
			SetControlEnabled(_command.CanExecute(null));
		}

		private void Unbind()
		{
			if (_command == null)
			{
				return;
			}
			_command.CanExecuteChanged -= OnCanExecuteChanged;
			DetachControl();
			_command = null;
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
