using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace RalnoVan.Infrastructure.Windows.UI
{
	public partial class DropDownTextBox
	{
		public static readonly DependencyProperty ItemsListProperty = DependencyProperty.Register("ItemsList", typeof(IEnumerable<object>), typeof(DropDownTextBox));
		/// <summary>
		/// LabelProperty copies each new value into the label; the label only changes through this
		/// callback.
		/// </summary>
		public static readonly DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(DropDownTextBox), new PropertyMetadata(LabelProperty));
		IEnumerable<object> matchingEnumerable = new List<object>();

		public static readonly RoutedEvent AutoCompleteEvent = EventManager.RegisterRoutedEvent("AutoComplete", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DropDownTextBox));

		public IEnumerable<object> ItemsList
		{
			get => (IEnumerable<object>)GetValue(ItemsListProperty);
			set => SetValue(ItemsListProperty, value);
		}

		public string LabelText
		{
			get => (string)GetValue(LabelTextProperty);
			set => SetValue(LabelTextProperty, value);
		}

		public DropDownTextBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// This is called when the Label Text is changed.
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void LabelProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DropDownTextBox ddtb = (DropDownTextBox)d;
			ddtb.labelText.Content = (string)e.NewValue;
		}

		/// <summary>
		/// Called when the text is changed. This filters the list against what is typed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DropDownTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			//The ItemsList isn't set until after InitializeComponent, so this is checking if is is set yet.
			if (ItemsList == null)
				return;


			//This is the text that is typed.  This is used with the filter below.
			string searchText = dropDownTextBox.Text;

			//This goes through each item in ItemsList and keeps those whose ToString
			//starts with the searchText, ignoring case.
			matchingEnumerable = ItemsList.Where(n => (n != null) && (n.ToString().Length >= searchText.Length) && n.ToString().ToLower().Substring(0, searchText.Length).Equals(searchText.ToLower())).ToList();

			// An empty or all-whitespace search matches every item, so this check keeps the
			// drop-down closed until something real is typed.
			if (string.IsNullOrWhiteSpace(searchText) || (matchingEnumerable.Any() == false))
			{
				textBoxPopup.IsOpen = false;
				return;
			}

			// The list shows ToString text, so SelectedItem is always a string here, not the
			// original object from ItemsList.
			popupListBox.ItemsSource = matchingEnumerable.Select(o => o.ToString());
			// Clearing the selection means Enter with no arrow-key choice only closes the
			// drop-down instead of taking the first match.
			popupListBox.SelectedIndex = -1;
			textBoxPopup.IsOpen = true;
		}

		/// <summary>
		/// Raises the auto complete event.
		/// </summary>
		private void OnAutoCompleteEvent()
		{
			RoutedEventArgs args = new RoutedEventArgs(AutoCompleteEvent);
			RaiseEvent(args);
		}

		/// <summary>
		/// Handles an event when the mouse button is used over the items
		/// in the auto complete dialog.  The mouse position is checked to see
		/// if it is over the list, if so, the selected item has its text set to the
		/// text box and the dropdown is hidden.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void popupListBox_MouseDown(object sender, MouseButtonEventArgs e)
		{
			Point mPoint = e.GetPosition(popupListBox);
			double x = mPoint.X;
			double y = mPoint.Y;

			// A mouse release over the scroll bar or outside the list still arrives here, so only
			// releases inside the list bounds count as a pick.
			if ((x < 0) || (x > popupListBox.ActualWidth) || (y < 0) || (y > popupListBox.ActualHeight))
				return;

			if (popupListBox.SelectedItem == null)
				return;

			// Setting Text raises TextChanged, which filters again and can reopen the drop-down,
			// so it must be closed after this line.
			dropDownTextBox.Text = popupListBox.SelectedItem.ToString();
			textBoxPopup.IsOpen = false;
			dropDownTextBox.Focus();
			dropDownTextBox.SelectionStart = dropDownTextBox.Text.Length;
			OnAutoCompleteEvent();
		}


		/// <summary>
		/// This handles setting up keyboard commands for moving up and down in the autocomplete
		/// dialog and for hiding it and closing it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			Key key = e.Key;

			// Up at the first item and Down at the last do nothing, so the selection never wraps
			// or goes out of range.
			if ((key == Key.Up) && ((popupListBox.SelectedIndex - 1) >= 0))
			{
				int index = popupListBox.SelectedIndex - 1;
				popupListBox.SelectedIndex = index;
				return;
			}
			else if ((key == Key.Down) && ((popupListBox.SelectedIndex + 1) < popupListBox.Items.Count))
			{
				int index = popupListBox.SelectedIndex + 1;
				popupListBox.SelectedIndex = index;
				return;
			}
			else if (key == Key.Enter)
			{
				// This check comes before the IsOpen test, so Enter with nothing selected closes
				// the drop-down and leaves the typed text as it is.
				if (popupListBox.SelectedIndex == -1)
				{
					textBoxPopup.IsOpen = false;
					return;
				}

				if (textBoxPopup.IsOpen == false)
					return;

				dropDownTextBox.Text = popupListBox.SelectedItem.ToString();
				dropDownTextBox.SelectionStart = dropDownTextBox.Text.Length;
				// Only a completed pick marks Enter as handled; other Enter presses pass on to the
				// text box and its parents.
				e.Handled = true;
				textBoxPopup.IsOpen = false;
				OnAutoCompleteEvent();
			}
			else if (key == Key.Escape)
			{
				textBoxPopup.IsOpen = false;
			}
		}

		private void Textbox_LostKeyboardFocus(object sender, RoutedEventArgs e)
		{
			// Focus leaves the text box when the user clicks into the drop-down, so it is kept
			// open while the mouse is over it to let the click select an item.
			if (textBoxPopup.IsMouseOver == false)
				textBoxPopup.IsOpen = false;
		}

		private void Popup_MouseDown(object sender, RoutedEventArgs e)
		{
			if (textBoxPopup.IsOpen == false)
				textBoxPopup.IsOpen = true;
		}
		public void HideLabelText()
		{
			labelText.Visibility = Visibility.Hidden;
		}

		public void ShowLabelText()
		{
			labelText.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// The handlers for the auto complete event.
		/// </summary>
		public event RoutedEventHandler AutoComplete
		{
			add { AddHandler(AutoCompleteEvent, value); }
			remove { RemoveHandler(AutoCompleteEvent, value); }
		}
	}
}
