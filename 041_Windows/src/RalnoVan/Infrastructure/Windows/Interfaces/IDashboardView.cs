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
		/// <summary>
		/// Told before another dashboard is shown in its place (the crash recovery navigator hands no context).
		/// </summary>
		void HandleNavigateAway(object navigationContext);
		/// <summary>
		/// Told before it is shown as the dashboard.
		/// </summary>
		void HandleNavigateTo(object navigationContext);
	}
}
