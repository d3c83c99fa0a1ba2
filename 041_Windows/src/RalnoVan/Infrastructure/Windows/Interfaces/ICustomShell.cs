namespace RalnoVan.Infrastructure.Windows.Interfaces
{
	/// <summary>
	/// A window exported under this contract replaces the default shell at start-up.
	/// </summary>
	public interface ICustomShell
	{
	}
}
