/*
 * Fields of this enum that are never assigned start as InitializingScanners, the zero value
 * declared first.
 */
namespace RalnoVan.Monolith.Windows.Enums
{
	/// <summary>
	/// Used to keep track of the Macro state of the application.
	/// </summary>
	public enum TonicAppState
	{
		InitializingScanners,
		NoAdapters,
		StartingScanning,
		HasData
	}
}
