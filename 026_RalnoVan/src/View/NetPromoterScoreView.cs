/*
 * Feedback prompt exported for MEF: the imported view model becomes its data context, and the view
 * starts collapsed until something else makes it visible.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.ViewModel;

namespace RalnoVan.View
{
	/// <summary>
	/// Interaction logic for NetPromoterScoreView.xaml
	/// </summary>
	[Export]
	public partial class NetPromoterScoreView : UserControl
	{
		[Import]
		private NetPromoterScoreViewModel ItsViewModel
		{
			set
			{
				DataContext = value;
			}
		}

		public NetPromoterScoreView()
		{
			InitializeComponent();
			Visibility = Visibility.Collapsed;
			FeedbackTextContainer.IsVisibleChanged += FeedbackTextContainer_IsVisibleChanged;
		}

		private async void FeedbackTextContainer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (FeedbackTextContainer.Visibility == Visibility.Visible)
			{
				// The short wait resumes on the UI thread, so the container can finish showing
				// before the text box takes focus.
				await Task.Delay(200).ConfigureAwait(true);
				FeedbackTextBox.Focus();
			}
		}

		private void DismissButton_Click(object sender, RoutedEventArgs e)
		{
			// Collapses the whole view, not only the feedback container.
			base.Visibility = Visibility.Collapsed;
		}
	}
}
