using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Infrastructure.Windows.UI
{
	/// <summary>
	/// Interaction logic for SearchTextBox.xaml
	/// </summary>
	public partial class SearchTextBox : UserControl
	{
		/// <summary>
		/// A DispatcherTimer raises Tick on the dispatcher thread that created it, so
		/// SearchDelayTimer_Tick can touch the inner text box directly.
		/// </summary>
		private readonly System.Windows.Threading.DispatcherTimer _searchDelayTimer;

		public SearchTextBox()
		{
			_searchDelayTimer = new System.Windows.Threading.DispatcherTimer();
			// Nothing has been set yet, so this is the registered default of 350 ms; later changes
			// arrive through OnSearchEventTimeDelayChanged.
			_searchDelayTimer.Interval = SearchEventTimeDelay.TimeSpan;
			_searchDelayTimer.Tick += new EventHandler(SearchDelayTimer_Tick);

			InitializeComponent();
		}

		/// <summary>
		/// Sets the cursor position of the inner text box
		/// </summary>
		private static void OnCaretIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SearchTextBox)d).dropDown.dropDownTextBox.CaretIndex = (int)e.NewValue;
		}

		/// <summary>
		/// The property is registered as IEnumerable&lt;object&gt;; an IEnumerable&lt;string&gt;
		/// from the wrapper fits because IEnumerable&lt;T&gt; is covariant.
		/// </summary>
		private static void OnDropDownListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SearchTextBox)d).dropDown.DropDownList = (IEnumerable<object>)e.NewValue;
		}

		private static void OnLabelTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SearchTextBox)d).dropDown.LabelText = (string)e.NewValue;
		}

		// Pass the text on to the inner text box when it is set externally
		private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SearchTextBox)d).dropDown.dropDownTextBox.Text = (string)e.NewValue;
		}

		private static void OnTextBoxTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SearchTextBox)d).dropDown.dropDownTextBox.Template = (ControlTemplate)e.NewValue;
		}

		private static void OnHasTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SearchTextBox searchTextBox)
			{
				// HasText only changes when the text goes from empty to non-empty or back, so the
				// drop-down is shown or hidden once per transition, not on every keystroke.
				if ((bool)e.NewValue)
				{
					searchTextBox.dropDown.ShowDropDown();
				}
				else
				{
					searchTextBox.dropDown.HideDropDown();
				}
			}
		}

		#region Event Handlers

		public override void OnApplyTemplate()
		{
			// Base OnApplyTemplate
			base.OnApplyTemplate();

			// Clear button behaviour exists only if the template has a Border named
			// PART_ClearButton. SearchIconVisibility is copied onto it once, here.
			if (GetTemplateChild("PART_ClearButton") is Border border)
			{
				border.Visibility = SearchIconVisibility;
				border.MouseUp += new MouseButtonEventHandler(this.ClearButton_MouseUp);
				border.MouseDown += new MouseButtonEventHandler(this.ClearButton_MouseDown);
				// Entering the button resets the flag, so a press that began elsewhere and is
				// released over the button does nothing.
				border.MouseEnter += new MouseEventHandler(this.ClearButton_MouseEnter);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Escape clears the text when searching on change
			if (e.Key == Key.Escape && this.SearchMode == SearchMode.OnChange)
			{
				dropDown.dropDownTextBox.Text = "";
				return;
			}

			// In Manual and OnKeyDown modes, Enter searches at once and is not passed to the base
			// handler. In other modes Enter falls through.
			if (e.Key == Key.Enter && (this.SearchMode == SearchMode.Manual || this.SearchMode == SearchMode.OnKeyDown))
			{
				ExecuteSearch();
				return;
			}

			// Base OnKeyDown
			base.OnKeyDown(e);
		}

		protected void HandleTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
		{
			if (Validator != null)
			{
				// Setting the inner Text below raises TextChanged again; detaching first stops
				// this handler from calling itself.
				dropDown.dropDownTextBox.TextChanged -= HandleTextChanged;
				string textNewValue = null;

				// Let the validator auto complete the text and tell where the cursor goes
				int caretIndex = dropDown.dropDownTextBox.CaretIndex;
				// The validator returns the caret position and supplies the replacement text
				// through textNewValue, which starts as null.
				int searchTextHighlightIndex = Validator.Validate(dropDown.dropDownTextBox.Text, caretIndex, ref textNewValue);

				dropDown.dropDownTextBox.Text = textNewValue;
				dropDown.dropDownTextBox.CaretIndex = searchTextHighlightIndex;

				dropDown.dropDownTextBox.TextChanged += new TextChangedEventHandler(HandleTextChanged);
			}

			// Copied after the validator has run, so Text and HasText hold the validated text.
			// Writing Text runs OnTextPropertyChanged, which writes the same string back to the
			// inner box.
			Text = dropDown.dropDownTextBox.Text;
			HasText = dropDown.dropDownTextBox.Text.Length > 0;

			// Stop then Start restarts the interval, so the search fires only after a pause. For
			// example, with the 350 ms default, keys typed 200 ms apart never fire it; the search
			// runs 350 ms after the last one.
			if (SearchMode == SearchMode.OnChange || SearchMode == SearchMode.Empty)
			{
				_searchDelayTimer.Stop();
				_searchDelayTimer.Start();
			}
		}

		private void ClearButton_MouseEnter(object sender, MouseEventArgs e)
		{
			IsMouseLeftButtonDown = false;
		}

		private void ClearButton_MouseDown(object sender, MouseButtonEventArgs e)
		{
			IsMouseLeftButtonDown = true;
		}
		
		private void ClearButton_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// Only react when the button was pressed on the clear button
			if (!IsMouseLeftButtonDown)
			{
				return;
			}

			// In OnChange mode the button clears the text, and the resulting TextChanged schedules
			// a search for the empty string.
			if (HasText && this.SearchMode == SearchMode.OnChange)
			{
				dropDown.dropDownTextBox.Text = "";
			}

			// In Manual and OnKeyDown modes the button searches instead. In Empty mode it does
			// nothing.
			if (HasText && (this.SearchMode == SearchMode.Manual || this.SearchMode == SearchMode.OnKeyDown))
			{
				ExecuteSearch();
			}
			
			IsMouseLeftButtonDown = false;
		}

		/// <summary>
		/// Fires the search event with a slight delay to make search less "jumpy"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SearchDelayTimer_Tick(object sender, EventArgs e)
		{
			// Stopping makes each pause produce exactly one search.
			_searchDelayTimer.Stop();  // Reset time for another search
			ExecuteSearch();           // Fire search event
		}

		private void DropDown_OnAutoComplete(object sender, RoutedEventArgs e)
		{
			// Picking an autocomplete entry searches immediately, whatever the SearchMode.
			ExecuteSearch();
		}

		#endregion

		// when "delay time" changes, update the timer
		private static void OnSearchEventTimeDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SearchTextBox o)
			{
				// A pending delayed search is dropped when the delay changes. The next keystroke
				// starts the timer with the new interval.
				o._searchDelayTimer.Interval = ((Duration)e.NewValue).TimeSpan;
				o._searchDelayTimer.Stop();
			}
		}

		/// <summary>
		/// Raises search event/method
		/// </summary>
		private void ExecuteSearch()
		{
			// SearchText is updated before the event is raised, so Search handlers can read the
			// current text.
			SearchText = dropDown.dropDownTextBox.Text;

			// Raise the event
			var searchEventArgs = new RoutedEventArgs(SearchEvent);
			this.RaiseEvent(searchEventArgs);

			// OnKeyDown and Empty modes leave focus where it is.
			if (SearchMode != SearchMode.OnKeyDown && SearchMode != SearchMode.Empty)
			{
				this.Focus();
			}
		}

		// Clear already set SearchText when SearchText is set to null
		private static void DependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			var searchTextBox = (SearchTextBox)d;

			if (dependencyPropertyChangedEventArgs.NewValue == null)
			{
				// Clearing the box runs HandleTextChanged. In OnChange or Empty mode this
				// schedules another search, which sets SearchText to the empty string.
				searchTextBox.Clear();
			}
		}
		
		/// <summary>
		/// Clear text from search box
		/// </summary>
		public void Clear()
		{
			dropDown.dropDownTextBox.Clear();
		}

		// Defer setting event handler until we have control
		private void dropDown_Loaded(object sender, RoutedEventArgs e)
		{
			// Hook up a bunch of events
			dropDown.dropDownTextBox.TextChanged += new TextChangedEventHandler(HandleTextChanged);
			// The same handler is attached to KeyUp and PreviewKeyDown, so NextRangeMarker sees
			// each key twice, once on press and once on release.
			dropDown.dropDownTextBox.KeyUp += new KeyEventHandler(SearchTextBox_KeyUp);
			dropDown.dropDownTextBox.PreviewKeyDown += new KeyEventHandler(SearchTextBox_KeyUp);
		}

		private void SearchTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (Validator != null)
			{
				Validator.NextRangeMarker(e.Key);
			}
		}

		/// <summary>
		/// Loaded can fire again after Unloaded. Detaching here keeps the handlers from being
		/// attached twice.
		/// </summary>
		private void dropDown_Unloaded(object sender, RoutedEventArgs e)
		{
			// Unregister things
			dropDown.dropDownTextBox.TextChanged -= HandleTextChanged;
			dropDown.dropDownTextBox.KeyUp -= SearchTextBox_KeyUp;
			dropDown.dropDownTextBox.PreviewKeyDown -= SearchTextBox_KeyUp;
		}

		/// <summary>
		/// Label text for the search text box
		/// </summary>
		public string LabelText
		{
			get { return (string)GetValue(LabelTextProperty); }
			set { SetValue(LabelTextProperty, value); }
		}

		/// <summary>
		/// Label text color
		/// </summary>
		public Brush LabelTextColor
		{
			get { return (Brush)GetValue(LabelTextColorProperty); }
			set { SetValue(LabelTextColorProperty, value); }
		}

		/// <summary>
		/// Mode for handling Search event
		/// </summary>
		public SearchMode SearchMode
		{
			get { return (SearchMode)GetValue(SearchModeProperty); }
			set { SetValue(SearchModeProperty, value); }
		}

		/// <summary>
		/// Delay between key press and search event. Prevents search from
		/// firing on each key press and lagging
		/// </summary>
		public Duration SearchEventTimeDelay
		{
			get { return (Duration)GetValue(SearchEventTimeDelayProperty); }
			set { SetValue(SearchEventTimeDelayProperty, value); }
		}

		/// <summary>
		/// This event is raised when a search is initiated
		/// </summary>
		public event RoutedEventHandler Search
		{
			add { AddHandler(SearchEvent, value); }
			remove { RemoveHandler(SearchEvent, value); }
		}

		/// <summary>
		/// Gets or sets the Validator that will be used with the SearchTextBox.
		/// </summary>
		public IValidator Validator
		{
			get { return (IValidator)GetValue(ValidatorProperty); }
			set { SetValue(ValidatorProperty, value); }
		}

		/// <summary>
		/// Gets or sets the cursor position in the text box.
		/// </summary>
		public int CaretIndex
		{
			get { return (int)GetValue(CaretIndexProperty); }
			set { SetValue(CaretIndexProperty, value); }
		}

		/// <summary>
		/// Gets or sets the list that is used for the DropDown.
		/// </summary>
		public IEnumerable<string> DropDownList
		{
			get { return (IEnumerable<string>)GetValue(DropDownListProperty); }
			set { SetValue(DropDownListProperty, value); }
		}

		/// <summary>
		/// Gets or sets if Search Text has content
		/// </summary>
		public bool HasText
		{
			get { return (bool)GetValue(HasTextProperty); }
			// Only HandleTextChanged sets this, through the read-only key.
			private set { SetValue(HasTextPropertyKey, value); }
		}

		/// <summary>
		/// Gets if Left Mouse Button is pressed
		/// </summary>
		public bool IsMouseLeftButtonDown
		{
			get { return (bool)GetValue(IsMouseLeftButtonDownProperty); }
			private set { SetValue(IsMouseLeftButtonDownPropertyKey, value); }
		}

		/// <summary>
		/// Tracks the search text
		/// </summary>
		public string SearchText
		{
			get { return (string)GetValue(SearchTextProperty); }
			set { SetValue(SearchTextProperty, value); }
		}

		/// <summary>
		/// Get or set Show Icon property
		/// </summary>
		public bool ShowIcon
		{
			get { return (bool)GetValue(ShowIconProperty); }
			set { SetValue(ShowIconProperty, value); }
		}

		/// <summary>
		/// Text for search box
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// The template to use for the TextBox
		/// </summary>
		public ControlTemplate TextBoxTemplate
		{
			get { return (ControlTemplate)GetValue(TextBoxTemplateProperty); }
			set { SetValue(TextBoxTemplateProperty, value); }
		}

		public Visibility SearchIconVisibility
		{
			get { return (Visibility)GetValue(SearchIconVisibilityProperty); }
			set { SetValue(SearchIconVisibilityProperty, value); }
		}

		#region Dependency Properties

		/// <summary>
		/// Is Search Text Begin Set?
		/// </summary>
		private static readonly DependencyPropertyKey HasTextPropertyKey = DependencyProperty.RegisterReadOnly("HasText", typeof(bool),
			typeof(SearchTextBox), new PropertyMetadata(OnHasTextChanged));

		/// <summary>
		/// Has Text Dependency Property
		/// </summary>
		public static DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

		/// <summary>
		/// Is Left mouse button down?
		/// </summary>
		private static readonly DependencyPropertyKey IsMouseLeftButtonDownPropertyKey = DependencyProperty.RegisterReadOnly("IsMouseLeftButtonDown", typeof(bool),
			typeof(SearchTextBox), new PropertyMetadata());

		/// <summary>
		/// Is Left Mouse Button Down Dependency Property
		/// </summary>
		public static DependencyProperty IsMouseLeftButtonDownProperty = IsMouseLeftButtonDownPropertyKey.DependencyProperty;

		/// <summary>
		/// Control Template for search text box
		/// </summary>
		public static readonly DependencyProperty TextBoxTemplateProperty = DependencyProperty.Register("TextBoxTemplate", typeof(ControlTemplate),
			typeof(SearchTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextBoxTemplateChanged)));

		/// <summary>
		/// Label Text Dependency Property
		/// </summary>
		public static DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string),
			typeof(SearchTextBox), new PropertyMetadata(new PropertyChangedCallback(OnLabelTextChanged)));

		/// <summary>
		/// Label Text Colod Dependency Property
		/// </summary>
		public static DependencyProperty LabelTextColorProperty = DependencyProperty.Register("LabelTextColor", typeof(Brush),
			typeof(SearchTextBox));

		/// <summary>
		/// Search Mode Dependency Property
		/// </summary>
		public static DependencyProperty SearchModeProperty = DependencyProperty.Register("SearchMode", typeof(SearchMode),
			typeof(SearchTextBox), new PropertyMetadata(SearchMode.OnChange));

		/// <summary>
		/// Search Event Dependency Property
		/// </summary>
		public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent(
			"Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

		/// <summary>
		/// Search Text Dependency Property
		/// </summary>
		public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string),
			typeof(SearchTextBox), new PropertyMetadata(new PropertyChangedCallback(DependencyPropertyChanged)));

		/// <summary>
		/// "Delay Time" Property
		/// </summary>
		public static DependencyProperty SearchEventTimeDelayProperty = DependencyProperty.Register("SearchEventTimeDelay", typeof(Duration),
			typeof(SearchTextBox), new PropertyMetadata(new Duration(TimeSpan.FromMilliseconds(350)), new PropertyChangedCallback(OnSearchEventTimeDelayChanged)));

		/// <summary>
		/// Text Dependency Property
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
			typeof(SearchTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextPropertyChanged)));

		/// <summary>
		/// Search Icon Visibility Dependency Property
		/// </summary>
		public static readonly DependencyProperty SearchIconVisibilityProperty = DependencyProperty.Register("SearchIconVisibility", typeof(Visibility), 
			typeof(SearchTextBox));

		/// <summary>
		/// Show Icon Dependency Property
		/// </summary>
		public static readonly DependencyProperty ShowIconProperty = DependencyProperty.Register("ShowIcon", typeof(bool),
			typeof(SearchTextBox), new PropertyMetadata(false));

		/// <summary>
		/// Validator Property
		/// </summary>
		public static readonly DependencyProperty ValidatorProperty = DependencyProperty.Register("Validator", typeof(IValidator),
			typeof(SearchTextBox));

		/// <summary>
		/// CaretIndex Property
		/// </summary>
		public static readonly DependencyProperty CaretIndexProperty = DependencyProperty.Register("CaretIndex", typeof(int), typeof(SearchTextBox),
			new PropertyMetadata(new PropertyChangedCallback(OnCaretIndexChanged)));

		/// <summary>
		/// DropDownList Property
		/// </summary>
		public static readonly DependencyProperty DropDownListProperty = DependencyProperty.Register("DropDownList", typeof(IEnumerable<object>),
			typeof(SearchTextBox), new PropertyMetadata(new PropertyChangedCallback(OnDropDownListChanged)));

		#endregion
	}
}
