namespace RalnoVan.Infrastructure.Mac.Interfaces
{
	/// <summary>
	/// The export metadata of a region view controller (see RegionViewControllerAttribute): the
	/// region its view goes into.
	/// </summary>
	public interface IRegionViewMetadata
	{
		string ItsRegionName { get; }
	}
}
