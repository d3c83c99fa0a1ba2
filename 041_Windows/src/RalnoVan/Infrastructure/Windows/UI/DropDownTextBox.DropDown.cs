using System.Collections.Generic;

namespace RalnoVan.Infrastructure.Windows.UI
{
	public partial class DropDownTextBox
	{
		/// <summary>
		/// The older name of <see cref="ItemsList"/>: the entries the drop-down offers.
		/// </summary>
		public IEnumerable<object> DropDownList
		{
			get => ItemsList;
			set => ItemsList = value;
		}

		public void ShowDropDown()
		{
			textBoxPopup.IsOpen = true;
		}

		public void HideDropDown()
		{
			textBoxPopup.IsOpen = false;
		}
	}
}
