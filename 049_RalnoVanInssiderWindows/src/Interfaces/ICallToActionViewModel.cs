using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Inssider.Windows.Interfaces
{
	/// <summary>
	/// An interface for Call to action View Models for <see cref="CloseableBannerView"/>
	/// </summary>
	public interface ICallToActionViewModel
	{
		/// <summary>
		/// Gets the call to action that's executed when the Uri message is clicked. Should
		/// navigate to the <see cref="ItsCtaUri"/>
		/// </summary>
		DelegateCommand ItsNavigateCtaCommand { get; }

		/// <summary>
		/// Gets or sets the Uri string of the Call to Action
		/// </summary>
		string ItsCtaUri { get; set; }

		/// <summary>
		/// Gets or sets the message of the Call to Action
		/// </summary>
		string ItsCtaMessage { get; set; }

		/// <summary>
		/// Gets or sets if the CtaUri should be visible
		/// </summary>
		bool ItsShowCtaUri { get; set; }
	}
}
