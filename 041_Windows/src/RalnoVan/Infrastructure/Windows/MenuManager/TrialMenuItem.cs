/*
 * A menu item whose trial flag is set to true by its constructor and cannot be changed afterwards.
 */
using RalnoVan.Infrastructure;

namespace RalnoVan.Infrastructure.Windows.MenuManager;

public class TrialMenuItem : MGMenuItem
{
	private bool _itsTrialFlag;

	public bool ItsTrialFlag
	{
		get
		{
			return _itsTrialFlag;
		}
		private set
		{
			_itsTrialFlag = value;
		}
	}

	public TrialMenuItem(string text, int weight)
		: base(text, weight)
	{
		ItsTrialFlag = true;
	}
}
