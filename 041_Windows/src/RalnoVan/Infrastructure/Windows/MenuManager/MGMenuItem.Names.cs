using System.Windows.Input;

namespace RalnoVan.Infrastructure.Windows.MenuManager;

/// <summary>
/// The names the menu factory, the sort comparer and the shell use for members of the item.
/// </summary>
public partial class MGMenuItem
{
	/// <summary>
	/// For callers that set the item's members in an object initializer.
	/// </summary>
	public MGMenuItem()
	{
	}

	/// <summary>
	/// The item's weight: the comparer puts heavier items first.
	/// </summary>
	public int Index => ItsWeight;

	public int Order => ItsWeight;

	public ICommand Command
	{
		get { return ItsCommand; }
		set { ItsCommand = value; }
	}

	/// <summary>
	/// Set on separators, which carry no text or foreground: the separator flag.
	/// </summary>
	public bool ForegroundForbidden
	{
		get { return ItsSeparatorFlag; }
		set { ItsSeparatorFlag = value; }
	}
}
