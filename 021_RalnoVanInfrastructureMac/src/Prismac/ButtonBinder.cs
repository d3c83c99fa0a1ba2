using AppKit;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	/// <summary>
	/// Binds a button to an ICommand property of its data context.
	/// </summary>
	public class ButtonBinder : CommandBinderBase
	{
		private readonly NSButton _button;

		public ButtonBinder(NSButton button, object dataContext) : base(dataContext)
		{
			_button = button;
		}

		protected override void AttachControl()
		{
			_button.Activated += OnActivated;
		}

		protected override void DetachControl()
		{
			_button.Activated -= OnActivated;
		}

		protected override void SetControlEnabled(bool enabled)
		{
			_button.Enabled = enabled;
		}
	}
}
