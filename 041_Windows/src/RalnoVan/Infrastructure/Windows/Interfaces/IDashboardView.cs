namespace RalnoVan.Infrastructure.Windows.Interfaces
{
	public interface IDashboardView
	{
		/// <summary>
		/// Whether this dashboard tab is allowed to become the active tab.
		/// </summary>
		bool ItsCanBecomeActiveFlag { get; set; }
		string ItsTabTag { get; set; }
		string ItsTitle { get; }
	}
}
