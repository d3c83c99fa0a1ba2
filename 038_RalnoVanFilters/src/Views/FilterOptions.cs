/*
 * Holds what one filter control is configured from. The option list defaults to empty, and a zero
 * size means the control keeps its default size.
 */
using System.Drawing;

namespace RalnoVan.Filters.Views
{
	public partial class FilterOptions
	{
		public FilterOptions(string displayName)
		{
			this.ItsDisplayName = displayName;
			this.ItsOptionList = new string[0];
		}

		public Size ItsControlSize { get; set; }

		public string ItsDisplayName { get; private set; }

		public string[] ItsOptionList { get; set; }

		public string ItsPlaceholderText { get; set; }
	}
}
