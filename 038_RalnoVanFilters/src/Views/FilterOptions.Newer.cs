using System.Drawing;
using System.Linq;

namespace RalnoVan.Filters.Views
{
	/// <summary>
	/// The names the newer callers (085 WifiFiltersController, ChannelBandFilterControl) use for
	/// what FilterOptions holds.
	/// </summary>
	public partial class FilterOptions
	{
		public string DefaultText
		{
			get { return this.ItsPlaceholderText; }
			set { this.ItsPlaceholderText = value; }
		}

		public Size Size
		{
			get { return this.ItsControlSize; }
			set { this.ItsControlSize = value; }
		}

		/// <summary>
		/// The text a radio-button list shows while no option is chosen: the display name.
		/// </summary>
		public string PopupRadioButtonList
		{
			get { return this.ItsDisplayName; }
		}

		/// <summary>
		/// Appends options to the option list, in the order given.
		/// </summary>
		public void Add(params string[] options)
		{
			this.ItsOptionList = this.ItsOptionList.Concat(options).ToArray();
		}
	}
}
