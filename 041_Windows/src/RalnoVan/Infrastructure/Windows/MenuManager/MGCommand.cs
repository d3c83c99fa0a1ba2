using System;

namespace RalnoVan.Infrastructure.Windows.MenuManager
{
	/// <summary>
	/// The menu's name for the command that runs a menu item's action; the work is done by
	/// RalnoVan.Inssider.DelegateCommand.
	/// </summary>
	public class MGCommand : RalnoVan.Inssider.DelegateCommand
	{
		public MGCommand(Action execute) : base(execute)
		{
		}
	}
}
