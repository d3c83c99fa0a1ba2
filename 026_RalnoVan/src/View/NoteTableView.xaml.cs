/*
 * A WPF user control that lists notes in a table: the controller given to the constructor becomes
 * the data context, column headers are localized, and setting ColorScheme copies its brushes into
 * this control's resources. Clicking a row passes that row's Note to the controller's SelectNote.
 */
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Controller;
using RalnoVan.Model;

namespace RalnoVan.View
{
	/// <summary>
	/// Interaction logic for NoteTableView.xaml
	/// </summary>
	public partial class NoteTableView : UserControl
	{
		#region Color Scheme Property

		/// <summary>
		/// A reference to the color scheme.
		/// </summary>
		public static readonly DependencyProperty ColorSchemeProperty =
			DependencyProperty.Register("ColorScheme", typeof(AbstractColorScheme), typeof(NoteTableView),
								   new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorSchemeChanged)));

		/// <summary>
		/// Convenience property accessor for the color scheme.
		/// </summary>
		public AbstractColorScheme ColorScheme
		{
			get { return (AbstractColorScheme)GetValue(ColorSchemeProperty); }
			set { SetValue(ColorSchemeProperty, value); }
		}

		#endregion

		#region Member Objects

		private readonly NotesTabController notesTabController;

		#endregion

		#region Constructors

		public NoteTableView(NotesTabController notesTabController) : this()
		{
			// The controller is kept for row clicks and also set as DataContext, so the control's
			// bindings resolve against it.
			DataContext = this.notesTabController = notesTabController;
			// This runs after the chained constructor's InitializeComponent, because the columns
			// exist only after that call.
			SetLocalization();
		}

		public NoteTableView()
		{
			InitializeComponent();
		}

		#endregion

		#region Private Methods

		private void SetLocalization()
		{
			TimeColumn.Header = "Time".Localize();
			NameColumn.Header = "Name".Localize();
			NoteColumn.Header = "Note".Localize();
		}


		private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			NoteTableView view = (NoteTableView)d;
			view.ResetColorScheme();
		}
		private void ResetColorScheme()
		{
			// Each brush is stored under a fixed key, and these keys must match the ones the XAML
			// looks up.
			Resources["BackgroundBrush"] = ColorScheme.ItsBackgroundBrush;
			Resources["ForegroundBrush"] = ColorScheme.ItsForegroundBrush;
			Resources["TableHighlightBrush"] = ColorScheme.ItsSelectedItemBackgroundBrush;
			Resources["DetailTraceBrush"] = ColorScheme.ItsDetailTraceBrush;
			Resources["BorderBrush"] = ColorScheme.ItsBorderBrush;
		}

		private void DataGridRow_OnMouseLeftButtonUp(object sender, RoutedEventArgs e)
		{
			var row = sender as DataGridRow;
			var note = row?.Item as Note;
			// A click on anything that is not a Note row is ignored, so SelectNote always receives
			// a non-null Note.
			if (note == null)
				return;

			notesTabController.SelectNote(note);
		}

		#endregion
	}
}
