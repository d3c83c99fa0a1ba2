using System.Collections.Generic;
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

	// The names the inSSIDer Windows menus (049 TimeframeMenu, ClearDataMenu, ViewMenuLoaderService) use.

	public string Text
	{
		get { return ItsDisplayText; }
		set { ItsDisplayText = value; }
	}

	public bool IsVisible
	{
		get { return ItsVisibilityFlag; }
		set { ItsVisibilityFlag = value; }
	}

	public bool IsEnabled
	{
		get { return ItsEnabledFlag; }
		set { ItsEnabledFlag = value; }
	}

	public bool IsChecked
	{
		get { return ItsCheckedFlag; }
		set { ItsCheckedFlag = value; }
	}

	/// <summary>
	/// Whether the item shows a check mark now: its checked flag.
	/// </summary>
	public bool ItsHasCheckmark
	{
		get { return ItsCheckedFlag; }
		set { ItsCheckedFlag = value; }
	}

	/// <summary>
	/// Whether the item can be checked: its checkable flag.
	/// </summary>
	public bool ItsIsChecked
	{
		get { return ItsCheckableFlag; }
		set { ItsCheckableFlag = value; }
	}

	public object CommandParameter
	{
		get { return ItsCommandParameter; }
		set { ItsCommandParameter = value; }
	}

	public string KeyBoardShortcut
	{
		get { return ItsInputGestureText; }
		set { ItsInputGestureText = value; }
	}

	/// <summary>
	/// The item's id in the Windows Forms menu of the same command; only stored.
	/// </summary>
	public int FormsItemId { get; set; }

	/// <summary>
	/// The item's children, made empty on first use, so callers can add to them.
	/// </summary>
	public List<MGMenuItem> Children => ItsChildren ?? (ItsChildren = new List<MGMenuItem>());

	public List<MGMenuItem> ItsMenuItems => Children;

	public void SetMenuEnabled(bool enabledFlag)
	{
		ItsEnabledFlag = enabledFlag;
	}
}
