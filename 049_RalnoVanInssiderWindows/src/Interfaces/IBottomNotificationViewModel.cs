using RalnoVan.Inssider.Windows.Models;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Inssider.Windows.Interfaces
{
	/// <summary>
	/// View model contract for the bottom toast, whose text is built from a message, a hyperlink,
	/// hyperlink text and a trailing message. Dismissing and link navigation are exposed as
	/// separate commands so the view binds each one independently.
	/// </summary>
	public interface IBottomNotificationViewModel
	{
		/// <summary>
		/// Gets the message that precedes the uri
		/// </summary>
		string ItsMessage { get; set; }

		/// <summary>
		/// Gets or sets the hyperlink that is embedded into the view. 
		/// 
		/// This will not be used for the actual uri link but for displaying as the clickable link.
		/// </summary>
		string ItsHyperlink { get; set; }

		/// <summary>
		/// Gets or sets the message that follows the hyperlink
		/// </summary>
		string ItsHyperlinkMessage { get; set; }

		/// <summary>
		/// Gets or sets the message that appears after the link.
		/// </summary>
		string ItsTrailingMessage { get; set; }

		/// <summary>
		/// Gets the command to close the <see cref="BottomNotificationToastView"/>
		/// </summary>
		DelegateCommand ItsDismissToastCommand { get; }

		/// <summary>
		/// Gets the command to navigate to the links present in
		/// the <see cref="BottomNotificationToastView"/>
		/// </summary>
		DelegateCommand ItsNavigateCtaCommand { get; }
	}
}
