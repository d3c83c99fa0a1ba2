using RalnoVan.Infrastructure.Mac.UI;

namespace RalnoVan.Infrastructure.Mac.Interfaces
{
	/// <summary>
	/// Gives the background and grid colours of a table row.
	/// </summary>
	public interface IRowColorProvider
	{
		RowColor GetColorForRowIndex(int index, bool isSelected);
	}
}
