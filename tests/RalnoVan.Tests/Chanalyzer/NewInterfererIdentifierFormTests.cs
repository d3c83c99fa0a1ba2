using System.Collections.Generic;
using System.Windows.Forms;
using RalnoVan.InterfererIdentifier;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class NewInterfererIdentifierFormTests
	{
		/// <summary>
		/// The dialog the interferer tool opens over a picked range (InterfererIdentifierCollectionController
		/// builds it from the stored names and the visible categories as id and name pairs) lists the
		/// categories by name, and the one picked stands for its id.
		/// </summary>
		[Fact]
		public void TheDialogListsTheCategoriesByNameAndThePickedOneGivesItsId()
		{
			var categories = new List<KeyValuePair<int, string>>
			{
				new KeyValuePair<int, string>(3, "Microwave Oven"),
				new KeyValuePair<int, string>(5, "Bluetooth")
			};
			using (var form = new NewInterfererIdentifierForm(new[] { "Oven" }, categories))
			{
				form.Show();
				var categoryBox = (ComboBox)form.Controls.Find("categoryComboBox", true)[0];

				categoryBox.SelectedIndex = 1;

				Assert.Equal("Bluetooth", categoryBox.Text);
				Assert.Equal(5, categoryBox.SelectedValue);
			}
		}
	}
}
