using RalnoVan.Infrastructure.Mac.Interfaces;

namespace RalnoVan.Infrastructure.Mac.UI
{
	public partial class CustomRow
	{
		public CustomRow(int row, IRowColorProvider rowColorProvider)
		{
			_row = row;
			_rowColorProvider = rowColorProvider;
		}
	}
}
