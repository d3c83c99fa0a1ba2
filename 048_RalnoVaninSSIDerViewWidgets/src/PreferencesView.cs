/*
 * Builds a modal preferences dialog with three parts. A horizontally scrolling row holds one
 * PrefBtnWidget per preference controller, a panel below shows the current controller's view, and
 * a status bar with Apply and Close sits at the bottom. The built-in CorePreferences button is
 * always created first; ExtensionManager.Satisfy then fills PreferenceControllers through the
 * ImportMany attribute, and each imported controller gets its own button. Clicking a button
 * switches CurrentPreference, falling back to CorePreference when the active one is switched off.
 * Apply commits only CurrentPreference and reports success or the controller's error text. Close
 * just hides the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Gtk;
using RalnoVan.inSSIDer.Common.Extensions;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Preference;
using RalnoVan.inSSIDer.View.Utilities;
using Mono.Unix;
using GUI = Mono.Unix.Catalog;

namespace RalnoVan.inSSIDer.View.Widgets
{
	public class PreferencesView : Window, IExtensionConsumer
	{
		private Button ApplyBtn;
		private Button CloseBtn;
		private Image DenyImg;
		private TextView ErrorDetails;
		private Expander ErrorExpander;
		private Label ErrorExpanderLabel;
		private ScrolledWindow GtkScrolledWindow;
		private HBox hbox1;
		private HBox hbox2;
		private Image OkImg;
		private ScrolledWindow PrefButtonsScrolledWindow;
		private ScrolledWindow PrefPanelScrolledWindow;
		private Label StatusLbl;
		private VBox vbox1;

		/// <summary>
		/// This is filled by ExtensionManager.Satisfy during Initialize; Initialize checks it for
		/// null before building buttons from it.
		/// </summary>
		[ImportMany(typeof (IPreferenceController))]
		public IEnumerable<IPreferenceController> PreferenceControllers { get; set; }

		/// <summary>
		/// Every button created by AddButton is kept here so that Dispose can dispose each one and
		/// drop its event subscriptions.
		/// </summary>
		private IList<PrefBtnWidget> ButtonWidgetsCache { get; set; }

		/// <summary>
		/// This is the fallback controller: switching off the active button always makes it current
		/// again.
		/// </summary>
		private IPreferenceController CorePreference { get; set; }
		/// <summary>
		/// This is the controller whose view fills the panel and whose Commit the Apply button
		/// calls.
		/// </summary>
		private IPreferenceController CurrentPreference { get; set; }

		private Viewport MyViewPort { get; set; }

		#region Ctor DeCtor
		public PreferencesView()
			: base(WindowType.Toplevel)
		{
			Build();
			Initialize();
		}

		public void Dispose()
		{

			UnHookEvents();
			// ButtonWidgetsCache is created in Initialize, which the only constructor always runs,
			// so it is never null here.
			foreach (var buttonWidget in ButtonWidgetsCache)
			{
				buttonWidget.Dispose();
			}

			base.Dispose();
		}

		#endregion

		/// <summary>
		/// base.ShowAll would also reveal the status label, the images and the error expander. They
		/// are hidden again so that only an Apply result makes them visible.
		/// </summary>
		public void ShowAll()
		{
			base.ShowAll();
			this.ErrorExpander.Visible = false;
			this.StatusLbl.Visible = false;
			this.OkImg.Visible = false;
			this.DenyImg.Visible = false;
		}

		#region Initialization

		protected virtual void Build()
		{
			Stetic.Gui.Initialize(this);
			this.Name = "RalnoVan.inSSIDer.View.Widgets.PreferencesView";
			this.Title = GUI.GetString("Preferences");
			this.Icon = Gdk.Pixbuf.LoadFromResource("RalnoVan.inSSIDer.View.Settings_Manager_Icon.png");
			this.TypeHint = Gdk.WindowTypeHint.Dialog;
			this.WindowPosition = WindowPosition.CenterOnParent;
			this.Modal = true;
			this.DestroyWithParent = true;
			this.SkipPagerHint = true;
			this.SkipTaskbarHint = true;

			vbox1 = new VBox();
			vbox1.Name = "vbox1";

			PrefButtonsScrolledWindow = new ScrolledWindow();
			PrefButtonsScrolledWindow.HeightRequest = 121;
			PrefButtonsScrolledWindow.CanFocus = true;
			PrefButtonsScrolledWindow.Name = "PrefButtonsScrolledWindow";
			// The button row never shows a vertical scrollbar, so extra controllers extend it
			// sideways and scroll horizontally.
			PrefButtonsScrolledWindow.VscrollbarPolicy = PolicyType.Never;
			PrefButtonsScrolledWindow.ShadowType = ShadowType.In;
			var buttonsViewport = new Viewport();
			buttonsViewport.ShadowType = ShadowType.None;
			hbox1 = new HBox();
			hbox1.Name = "hbox1";
			hbox1.Spacing = 6;
			buttonsViewport.Add(hbox1);
			PrefButtonsScrolledWindow.Add(buttonsViewport);
			vbox1.Add(PrefButtonsScrolledWindow);
			var w2 = ((Box.BoxChild)(vbox1[PrefButtonsScrolledWindow]));
			w2.Position = 0;
			w2.Expand = false;
			w2.Padding = 1;

			PrefPanelScrolledWindow = new ScrolledWindow();
			PrefPanelScrolledWindow.CanFocus = true;
			PrefPanelScrolledWindow.Name = "PrefPanelScrolledWindow";
			PrefPanelScrolledWindow.ShadowType = ShadowType.In;
			vbox1.Add(PrefPanelScrolledWindow);
			var w3 = ((Box.BoxChild)(vbox1[PrefPanelScrolledWindow]));
			w3.Position = 1;

			// The expander holds a read-only text view that ApplyBtn_Clicked fills with the
			// controller's LastErrorMessage when a commit fails.
			ErrorExpander = new Expander(null);
			ErrorExpander.CanFocus = true;
			ErrorExpander.Name = "ErrorExpander";
			GtkScrolledWindow = new ScrolledWindow();
			GtkScrolledWindow.Name = "GtkScrolledWindow";
			GtkScrolledWindow.ShadowType = ShadowType.In;
			ErrorDetails = new TextView();
			ErrorDetails.CanFocus = true;
			ErrorDetails.Name = "ErrorDetails";
			ErrorDetails.Editable = false;
			ErrorDetails.CursorVisible = false;
			GtkScrolledWindow.Add(ErrorDetails);
			ErrorExpander.Add(GtkScrolledWindow);
			ErrorExpanderLabel = new Label();
			ErrorExpanderLabel.Name = "ErrorExpanderLabel";
			ErrorExpanderLabel.LabelProp = GUI.GetString("{Error Status}");
			ErrorExpanderLabel.UseUnderline = true;
			ErrorExpander.LabelWidget = ErrorExpanderLabel;
			vbox1.Add(ErrorExpander);
			var w4 = ((Box.BoxChild)(vbox1[ErrorExpander]));
			w4.Position = 2;
			w4.Expand = false;
			w4.Padding = 5;

			hbox2 = new HBox();
			hbox2.HeightRequest = 32;
			hbox2.Name = "hbox2";

			OkImg = new Image();
			OkImg.Name = "OkImg";
			OkImg.Pixbuf = Gdk.Pixbuf.LoadFromResource("RalnoVan.inSSIDer.View.OK.png");
			hbox2.Add(OkImg);
			var w5 = ((Box.BoxChild)(hbox2[OkImg]));
			w5.Position = 0;
			w5.Expand = false;
			w5.Fill = false;
			w5.Padding = 4;

			DenyImg = new Image();
			DenyImg.Name = "DenyImg";
			DenyImg.Pixbuf = Gdk.Pixbuf.LoadFromResource("RalnoVan.inSSIDer.View.Deny.png");
			hbox2.Add(DenyImg);
			var w6 = ((Box.BoxChild)(hbox2[DenyImg]));
			w6.Position = 1;
			w6.Expand = false;
			w6.Fill = false;
			w6.Padding = 2;

			StatusLbl = new Label();
			StatusLbl.Name = "StatusLbl";
			StatusLbl.LabelProp = GUI.GetString("{Status}");
			hbox2.Add(StatusLbl);
			var w7 = ((Box.BoxChild)(hbox2[StatusLbl]));
			w7.Position = 2;
			w7.Expand = false;
			w7.Fill = false;
			w7.Padding = 4;

			CloseBtn = new Button();
			CloseBtn.WidthRequest = 80;
			CloseBtn.CanFocus = true;
			CloseBtn.Name = "CloseBtn";
			CloseBtn.UseUnderline = true;
			CloseBtn.Label = GUI.GetString("Close");
			hbox2.Add(CloseBtn);
			var w8 = ((Box.BoxChild)(hbox2[CloseBtn]));
			// End packing fills from the right edge in the order added, so Close, packed first,
			// sits rightmost with Apply to its left.
			w8.PackType = PackType.End;
			w8.Position = 3;
			w8.Expand = false;
			w8.Fill = false;
			w8.Padding = 4;

			ApplyBtn = new Button();
			ApplyBtn.WidthRequest = 80;
			ApplyBtn.CanFocus = true;
			ApplyBtn.Name = "ApplyBtn";
			ApplyBtn.UseUnderline = true;
			ApplyBtn.Label = GUI.GetString("Apply");
			hbox2.Add(ApplyBtn);
			var w9 = ((Box.BoxChild)(hbox2[ApplyBtn]));
			w9.PackType = PackType.End;
			w9.Position = 4;
			w9.Expand = false;
			w9.Fill = false;

			vbox1.Add(hbox2);
			var w10 = ((Box.BoxChild)(vbox1[hbox2]));
			w10.Position = 3;
			w10.Expand = false;
			w10.Fill = false;
			w10.Padding = 4;

			this.Add(vbox1);
			if (this.Child != null)
			{
				this.Child.ShowAll();
			}
			this.DefaultWidth = 494;
			this.DefaultHeight = 426;
			// These hides are undone by any later base.ShowAll call, which is why ShowAll re-hides
			// the status widgets.
			ErrorExpander.Hide();
			StatusLbl.Hide();
			this.Hide();
		}

		private PrefBtnWidget AddButton(IPreferenceController controller)
		{
			// Each button is named after its controller's text; for example, a Text of "GPS" gives
			// "GPS_PrefBtn".
			var prefbtn = new PrefBtnWidget(controller)
							{
								WidthRequest = 110,
								Name = string.Format("{0}_PrefBtn", controller.Text)
							};
			prefbtn.ActionButtonClickedEvent += PrefWidget_ActionButtonClicked;
			hbox1.Add(prefbtn);
			var w1 = ((Box.BoxChild)(hbox1[prefbtn]));
			// Buttons pack from the left in the order they are added, so the core button is always
			// leftmost, followed by the imported controllers in enumeration order.
			w1.PackType = PackType.Start;
			w1.Expand = false;
			w1.Fill = false;
			return prefbtn;
		}

		private void Initialize()
		{
			// The order here matters. The core button is created before the import so it comes
			// first. The viewport must exist before ShowCurrentPreference, which swaps its child.
			// The initial call shows CorePreference, because nothing has changed CurrentPreference
			// yet.
			ButtonWidgetsCache = new List<PrefBtnWidget>();
			CorePreference = new CorePreferences();
			CurrentPreference = CorePreference;
			ButtonWidgetsCache.Add(AddButton(CurrentPreference));
			ExtensionManager.Satisfy(this);
			if (PreferenceControllers != null)
				PopulatePreferences();
			MyViewPort = new Viewport { ShadowType = ShadowType.None, };
			PrefPanelScrolledWindow.Add(MyViewPort);
			HookUpEvents();
			ShowCurrentPreference();
		}

		private void PopulatePreferences()
		{
			foreach (IPreferenceController controller in PreferenceControllers)
			{
				ButtonWidgetsCache.Add(AddButton(controller));
			}
		}

		#endregion

		private void ApplyBtn_Clicked(object sender, EventArgs e)
		{
			if (CurrentPreference != null)
			{
				this.StatusLbl.Visible = true;
				// Commit reports success as true. On false, the controller's LastErrorMessage is
				// shown in the expander and the Deny image replaces the OK image.
				Boolean returnToFront = CurrentPreference.Commit();
				if (returnToFront == true)
				{
					this.StatusLbl.Text = string.Format("Successfully saved preferences for {0}.", CurrentPreference.Text);
					this.StatusLbl.ModifyFg(StateType.Normal, GtkColorScheme.Green);
					this.ErrorExpander.Visible = false;
					this.OkImg.Visible = true;
					this.DenyImg.Visible = false;
				}
				else
				{
					this.StatusLbl.Text = "Error while saving preferences. See details above.";
					this.StatusLbl.ModifyFg(StateType.Normal, GtkColorScheme.Red);
					ErrorExpanderLabel.Text = "Error Details:";
					ErrorExpanderLabel.ModifyFg(StateType.Normal, GtkColorScheme.Red);

					// The buffer is cleared before inserting, so only the latest failure's message
					// is shown.
					this.ErrorDetails.Buffer.Clear();
					this.ErrorDetails.Buffer.InsertAtCursor(CurrentPreference.LastErrorMessage);
					this.ErrorExpander.Visible = true;
					this.OkImg.Visible = false;
					this.DenyImg.Visible = true;
				}
				
			}
		}

		private void CloseBtn_Clicked(object sender, EventArgs e)
		{
			// Hiding rather than destroying keeps the controllers, the buttons and the current
			// selection for the next time the window is shown.
			this.Hide();
		}

		private void HookUpEvents()
		{
			this.ApplyBtn.Clicked += ApplyBtn_Clicked;
			this.CloseBtn.Clicked += CloseBtn_Clicked;
		}

		private void PrefWidget_ActionButtonClicked(object sender, SingleMessageEventArgs<IPreferenceController> e)
		{
			// Consider the case where the core view is shown and extension X, inactive, is
			// clicked. Core gets GetReadyToHide and IsActive = false, X gets GetReadyToShow and
			// becomes current, and the flip below sets X.IsActive to true. If X is then clicked
			// again, X gets GetReadyToHide, core gets GetReadyToShow and becomes current, and
			// X.IsActive flips to false. Clicking the active core button takes the first branch
			// with core on both sides, so core stays current; ShowCurrentPreference then sets its
			// IsActive back to true after the flip.
			if (e.Message.IsActive)
			{
				//off
				e.Message.GetReadyToHide();
				CorePreference.GetReadyToShow();
				CurrentPreference = CorePreference;
			}
			else
			{
				if (CurrentPreference != null)
				{
					CurrentPreference.GetReadyToHide();
					CurrentPreference.IsActive = false;
				}

				//on
				e.Message.GetReadyToShow();
				CurrentPreference = e.Message;
			}
			// The toggle happens after the branch, so it always inverts the clicked controller's
			// state as it stood at the click.
			e.Message.IsActive = !e.Message.IsActive;

			if (CurrentPreference != null)
			{
				ShowCurrentPreference();

			}
		}

		private void ShowCurrentPreference()
		{
			this.StatusLbl.Visible = false;
			this.ErrorExpander.Visible = false;
			this.OkImg.Visible = false;
			this.DenyImg.Visible = false;
			// Marking the shown controller active is what restores CorePreference's IsActive after
			// the toggle-off path has flipped it to false.
			CurrentPreference.IsActive = true;
			// A viewport holds a single child, so the previous preference view is removed before
			// the new one is added.
			MyViewPort.Remove(MyViewPort.Child);
			MyViewPort.Add(CurrentPreference.PreferenceView as Widget);
			MyViewPort.ShowAll();
		}

		private void UnHookEvents()
		{
			this.ApplyBtn.Clicked -= ApplyBtn_Clicked;
			this.CloseBtn.Clicked -= CloseBtn_Clicked;
		}

	}
}
