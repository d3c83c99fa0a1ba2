/*
 * Enumerates eight search modes, from instant and delayed to manual and empty.
 */
namespace RalnoVan.Infrastructure.Windows.UI
{
	public enum SearchMode { Instant, Delayed, DelayedWithoutClear, InstantWithoutClear, OnChange, Manual, OnKeyDown, Empty }
}
