using Gtk;
using RalnoVan.inSSIDer.Common.Extensions;

namespace RalnoVan.inSSIDer.View.Widgets
{
	/// <summary>
	/// A menu an extension hands to the main window, which puts it into its menu bar.
	/// </summary>
	public class CustomMenu : Menu, IWidget
	{
	}
}
