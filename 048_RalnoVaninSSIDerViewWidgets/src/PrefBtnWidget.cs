/*
 * Shows one preference controller as a 64×64 toggle button with the controller's icon, and a
 * caption label beneath it. Clicking the button raises ActionButtonClickedEvent, which carries the
 * controller. The controller's VisibilityToggleEvent drives the button's Active state back the
 * other way. Build always runs first to create the widgets with placeholder content. Only the
 * constructor that takes a controller then fills in the caption and icon and subscribes to events,
 * so the parameterless constructor gives a widget with no controller and no handlers.
 */
using System;
using System.Collections.Generic;
using Gtk;
using RalnoVan.Diagnostics;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Preference;
using GUI = Mono.Unix.Catalog;


namespace RalnoVan.inSSIDer.View.Widgets
{
	[System.ComponentModel.ToolboxItem(true)]
	public class PrefBtnWidget : Bin
	{
		private ToggleButton ActionBtn;
		private Label ExtensionNameLbl;
		private VBox vbox2;

		public IPreferenceController MyPreferenceController { get; private set; }

		/// <summary>
		/// Every add or remove first calls the diagnostics registry's Connect or Disconnect, then
		/// changes the private backing delegate that InvokeActionButtonClickedEvent reads.
		/// </summary>
		public event EventHandler<SingleMessageEventArgs<IPreferenceController>> ActionButtonClickedEvent
		{
			add
			{
				RalnoVan.Diagnostics.EventConnectionRegistry.Instance.Connect();
				_actionButtonClickedEvent += value;
			}
			remove
			{
				RalnoVan.Diagnostics.EventConnectionRegistry.Instance.Disconnect();
				_actionButtonClickedEvent -= value;
			}
		}
		event EventHandler<SingleMessageEventArgs<IPreferenceController>> _actionButtonClickedEvent;
		private void InvokeActionButtonClickedEvent(SingleMessageEventArgs<IPreferenceController> args)
		{
			// Copying to a local means a handler removed between the null check and the call
			// cannot leave the invocation pointing at null.
			var theEvent = _actionButtonClickedEvent;
			if (theEvent != null)
				theEvent(this, args);
		}

		//ctor
		public PrefBtnWidget(IPreferenceController controller)
		{
			// Build must come before Initialize, because Initialize writes to ExtensionNameLbl and
			// ActionBtn, which only Build creates.
			Build();
			MyPreferenceController = controller;
			Initialize();
		}

		public PrefBtnWidget()
		{
			Build();
		}

		public void Dispose()
		{
			// Handlers are removed first, so the controller's event no longer holds a delegate to
			// this widget once it is disposed.
			UnHookEvents();
			base.Dispose();
		}

		protected virtual void Build()
		{
			Stetic.Gui.Initialize(this);
			Stetic.BinContainer.Attach(this);
			this.WidthRequest = 110;
			this.Name = "RalnoVan.inSSIDer.View.Widgets.PrefBtnWidget";

			vbox2 = new VBox();
			vbox2.Name = "vbox2";
			vbox2.Spacing = 1;

			ActionBtn = new ToggleButton();
			ActionBtn.WidthRequest = 64;
			ActionBtn.HeightRequest = 64;
			ActionBtn.CanFocus = true;
			ActionBtn.Name = "ActionBtn";
			ActionBtn.UseUnderline = true;
			ActionBtn.Relief = ReliefStyle.None;
			ActionBtn.BorderWidth = 3;
			var alignment = new Alignment(0.5f, 0.5f, 0, 0);
			var hbox = new HBox();
			hbox.Spacing = 2;
			var img = new Image();
			// This is a placeholder icon; ReCreateButton replaces the button's whole child with
			// the controller's Icon.
			img.Pixbuf = Gdk.Pixbuf.LoadFromResource("RalnoVan.inSSIDer.View.app-inssider.ico");
			hbox.Add(img);
			var label = new Label();
			hbox.Add(label);
			alignment.Add(hbox);
			ActionBtn.Add(alignment);
			vbox2.Add(ActionBtn);
			var w1 = ((Box.BoxChild)(vbox2[ActionBtn]));
			w1.Position = 0;
			w1.Expand = false;
			w1.Fill = false;
			w1.Padding = 1;

			ExtensionNameLbl = new Label();
			ExtensionNameLbl.Name = "ExtensionNameLbl";
			// This is a placeholder caption that Initialize overwrites with the controller's Text.
			ExtensionNameLbl.LabelProp = GUI.GetString(" Long Extension Prefs  ");
			ExtensionNameLbl.UseMarkup = true;
			ExtensionNameLbl.Wrap = true;
			// Wrapping plus middle ellipsizing keeps long controller names within the widget's
			// 110-pixel width request.
			ExtensionNameLbl.Ellipsize = Pango.EllipsizeMode.Middle;
			vbox2.Add(ExtensionNameLbl);
			var w2 = ((Box.BoxChild)(vbox2[ExtensionNameLbl]));
			w2.Position = 1;
			w2.Expand = false;
			w2.Fill = false;

			this.Add(vbox2);
			if (this.Child != null)
			{
				this.Child.ShowAll();
			}
			// The widget starts hidden; the ShowAll at the end of ReCreateButton makes it visible
			// once a controller is attached.
			this.Hide();
		}

		private void Initialize()
		{
			ExtensionNameLbl.Text = MyPreferenceController.Text;
			HookUpEvents();
			ReCreateButton();
		}

		private void ActionBtn_Clicked(object sender, EventArgs e)
		{
			InvokeActionButtonClickedEvent(new SingleMessageEventArgs<IPreferenceController>(MyPreferenceController));
		}

		private void HookUpEvents()
		{
			this.ActionBtn.Clicked += ActionBtn_Clicked;
			this.MyPreferenceController.VisibilityToggleEvent +=
				PreferenceController_VisibilityToggleEvent;
		}

		private void PreferenceController_VisibilityToggleEvent(object sender, EventArgs e)
		{
			// Setting Active on a GTK toggle button emits Clicked when the state changes.
			// Detaching the handler around the assignment stops a state sync from being re-raised
			// as a user click, which would toggle the controller again in PreferencesView.
			this.ActionBtn.Clicked -= ActionBtn_Clicked;
			ActionBtn.Active = MyPreferenceController.IsActive;
			this.ActionBtn.Clicked += ActionBtn_Clicked;
		}

		private void ReCreateButton()
		{
			// The existing alignment child is removed first, because a button holds only one
			// child.
			ActionBtn.Remove(ActionBtn.Child);
			var alignment = new Alignment(0.5f, 0.5f, 0, 0);
			var hbox = new HBox();
			hbox.Spacing = 2;
			var img = new Image(MyPreferenceController.Icon);
			hbox.Add(img);
			var label = new Label();

			hbox.Add(label);
			alignment.Add(hbox);
			ActionBtn.Add(alignment);
			ShowAll();
		}

		private void UnHookEvents()
		{
			this.ActionBtn.Clicked -= ActionBtn_Clicked;
			this.MyPreferenceController.VisibilityToggleEvent -=
				PreferenceController_VisibilityToggleEvent;
		}
	}
}
