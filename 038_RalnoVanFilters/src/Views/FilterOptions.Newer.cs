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

		public string DisplayText
		{
			get { return this.ItsDisplayName; }
		}

		public string[] Options
		{
			get { return this.ItsOptionList; }
		}

		/// <summary>
		/// What a text filter suggests while typing: the option list.
		/// </summary>
		public string[] AutoCompleteOptions
		{
			get { return this.ItsOptionList; }
		}

		/// <summary>
		/// What a text filter searches for, shown in its placeholder: the display name.
		/// </summary>
		public string GetDescription()
		{
			return this.ItsDisplayName;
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
