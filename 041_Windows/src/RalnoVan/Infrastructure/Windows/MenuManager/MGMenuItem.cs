/*
 * Holds the state of one bindable menu entry: text, command and parameter, gesture text, icon,
 * flags, child items, and a weight fixed at construction. Only checked, visible, display text and
 * enabled raise change notifications. Checked and visible raise them only when the value actually
 * changes, while display text and enabled raise them on every set. The other properties notify
 * nothing, so a bound view sees later changes to them only if it reads the item again.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.ViewModels;
using System.Collections.Generic;
using System.Windows.Input;

namespace RalnoVan.Infrastructure.Windows.MenuManager;

public partial class MGMenuItem : NotificationObject
{
	private bool _checkedFlag;

	private bool _visibilityFlag;

	private bool _itsEnabledFlag;

	private string _itsDisplayText;

	private bool _itsCheckableFlag;

	private List<MGMenuItem> _itsChildren;

	private ICommand _itsCommand;

	private object _itsCommandParameter;

	private string _itsInputGestureText;

	private string _itsIconUrl;

	private bool _itsSecondaryFlag;

	private bool _itsSeparatorFlag;

	private int _itsWeight;

	public bool ItsCheckableFlag
	{
		get
		{
			return _itsCheckableFlag;
		}
		set
		{
			_itsCheckableFlag = value;
		}
	}

	public bool ItsCheckedFlag
	{
		get
		{
			return _checkedFlag;
		}
		set
		{
			if (!value.Equals(_checkedFlag))
			{
				_checkedFlag = value;
				RaisePropertyChanged(() => ItsCheckedFlag);
			}
		}
	}

	public List<MGMenuItem> ItsChildren
	{
		get
		{
			return _itsChildren;
		}
		set
		{
			_itsChildren = value;
		}
	}

	public ICommand ItsCommand
	{
		get
		{
			return _itsCommand;
		}
		set
		{
			_itsCommand = value;
		}
	}

	public object ItsCommandParameter
	{
		get
		{
			return _itsCommandParameter;
		}
		set
		{
			_itsCommandParameter = value;
		}
	}

	public string ItsInputGestureText
	{
		get
		{
			return _itsInputGestureText;
		}
		set
		{
			_itsInputGestureText = value;
		}
	}

	public string ItsDisplayText
	{
		get
		{
			return _itsDisplayText;
		}
		set
		{
			_itsDisplayText = value;
			RaisePropertyChanged(() => ItsDisplayText);
		}
	}

	public bool ItsEnabledFlag
	{
		get
		{
			return _itsEnabledFlag;
		}
		set
		{
			_itsEnabledFlag = value;
			RaisePropertyChanged(() => ItsEnabledFlag);
		}
	}

	public string ItsIconUrl
	{
		get
		{
			return _itsIconUrl;
		}
		set
		{
			_itsIconUrl = value;
		}
	}

	public bool ItsSecondaryFlag
	{
		get
		{
			return _itsSecondaryFlag;
		}
		set
		{
			_itsSecondaryFlag = value;
		}
	}

	public bool ItsSeparatorFlag
	{
		get
		{
			return _itsSeparatorFlag;
		}
		set
		{
			_itsSeparatorFlag = value;
		}
	}

	public bool ItsVisibilityFlag
	{
		get
		{
			return _visibilityFlag;
		}
		set
		{
			if (!value.Equals(_visibilityFlag))
			{
				_visibilityFlag = value;
				RaisePropertyChanged(() => ItsVisibilityFlag);
			}
		}
	}

	/// <summary>
	/// The setter is private, so the value passed to the constructor is the only one the weight
	/// ever takes.
	/// </summary>
	public int ItsWeight
	{
		get
		{
			return _itsWeight;
		}
		private set
		{
			_itsWeight = value;
		}
	}

	/// <summary>
	/// New items start enabled, visible, not checkable and with empty gesture text. Children,
	/// command, icon, and the separator and secondary flags keep their defaults of null or false.
	/// </summary>
	public MGMenuItem(string text, int weight)
	{
		ItsDisplayText = text;
		ItsCheckableFlag = false;
		ItsWeight = weight;
		ItsEnabledFlag = true;
		// The backing field starts false, so this set raises a change notification.
		ItsVisibilityFlag = true;
		ItsInputGestureText = string.Empty;
	}
}
