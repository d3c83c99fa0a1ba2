/*
 * Shows a modal GTK dialog that asks for one text value. Build creates a caption label above a
 * text entry, adds Cancel and OK buttons tied to their response types, and leaves the window
 * hidden. A caller passes a caption to SetValue before showing the dialog, which clears the entry
 * and rewrites the label and title. GetValue then reads the entry once the dialog returns.
 */
using System;
using RalnoVan.inSSIDer.Common;

namespace FilterExtension.View
{
	public class StringFilterValueDialog : Gtk.Dialog
	{
		private Gtk.Button buttonCancel;
		private Gtk.Button buttonOk;
		private Gtk.Label propLbl;
		private Gtk.Entry valueInputBox;
		private Gtk.VBox vbox2;

		public StringFilterValueDialog()
		{
			Build();
			HasSeparator = false;
		}

		protected virtual void Build()
		{
			// Stetic initialisation has to run before any child widget is created or configured.
			Stetic.Gui.Initialize(this);
			// Widget FilterExtension.View.StringFilterValueDialog
			Name = "FilterExtension.View.StringFilterValueDialog";
			Title = Mono.Unix.Catalog.GetString("Value for {0}");
			WindowPosition = Gtk.WindowPosition.CenterOnParent;
			Modal = true;
			Resizable = false;
			AllowGrow = false;
			// Internal child FilterExtension.View.StringFilterValueDialog.VBox
			Gtk.VBox dialogVBox = VBox;
			dialogVBox.Name = "dialog1_VBox";
			dialogVBox.BorderWidth = 2u;
			// Container child dialog1_VBox.Gtk.Box+BoxChild
			vbox2 = new Gtk.VBox();
			vbox2.Name = "vbox2";
			vbox2.Spacing = 6;
			// Container child vbox2.Gtk.Box+BoxChild
			propLbl = new Gtk.Label();
			propLbl.Name = "propLbl";
			propLbl.Xalign = 0.01f;
			// This placeholder caption is only shown until SetValue replaces it with a non-empty
			// string.
			propLbl.LabelProp = Mono.Unix.Catalog.GetString("{0} = '...'");
			vbox2.Add(propLbl);
			Gtk.Box.BoxChild propLblChild = (Gtk.Box.BoxChild)vbox2[propLbl];
			propLblChild.Position = 0;
			propLblChild.Expand = false;
			propLblChild.Fill = false;
			// Container child vbox2.Gtk.Box+BoxChild
			valueInputBox = new Gtk.Entry();
			valueInputBox.CanFocus = true;
			valueInputBox.Name = "valueInputBox";
			valueInputBox.IsEditable = true;
			// Together with buttonOk.HasDefault below, pressing Enter in the entry acts like
			// clicking OK.
			valueInputBox.ActivatesDefault = true;
			valueInputBox.InvisibleChar = '●';
			vbox2.Add(valueInputBox);
			Gtk.Box.BoxChild valueInputBoxChild = (Gtk.Box.BoxChild)vbox2[valueInputBox];
			valueInputBoxChild.Position = 1;
			valueInputBoxChild.Expand = false;
			valueInputBoxChild.Fill = false;
			valueInputBoxChild.Padding = 18u;
			dialogVBox.Add(vbox2);
			Gtk.Box.BoxChild vbox2Child = (Gtk.Box.BoxChild)dialogVBox[vbox2];
			vbox2Child.Position = 0;
			vbox2Child.Expand = false;
			vbox2Child.Fill = false;
			// Internal child FilterExtension.View.StringFilterValueDialog.ActionArea
			Gtk.HButtonBox actionArea = ActionArea;
			actionArea.Name = "dialog1_ActionArea";
			actionArea.Spacing = 10;
			actionArea.BorderWidth = 5u;
			actionArea.LayoutStyle = Gtk.ButtonBoxStyle.End;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			buttonCancel = new Gtk.Button();
			buttonCancel.CanDefault = true;
			buttonCancel.CanFocus = true;
			buttonCancel.Name = "buttonCancel";
			buttonCancel.UseStock = true;
			buttonCancel.UseUnderline = true;
			buttonCancel.Label = "gtk-cancel";
			// AddActionWidget places the button in the action area, so clicking it ends a run of
			// the dialog with the Cancel response.
			AddActionWidget(buttonCancel, Gtk.ResponseType.Cancel);
			Gtk.ButtonBox.ButtonBoxChild buttonCancelChild = (Gtk.ButtonBox.ButtonBoxChild)actionArea[buttonCancel];
			buttonCancelChild.Expand = false;
			buttonCancelChild.Fill = false;
			// Container child dialog1_ActionArea.Gtk.ButtonBox+ButtonBoxChild
			buttonOk = new Gtk.Button();
			buttonOk.CanDefault = true;
			buttonOk.CanFocus = true;
			buttonOk.Name = "buttonOk";
			buttonOk.UseStock = true;
			buttonOk.UseUnderline = true;
			buttonOk.Label = "gtk-ok";
			AddActionWidget(buttonOk, Gtk.ResponseType.Ok);
			Gtk.ButtonBox.ButtonBoxChild buttonOkChild = (Gtk.ButtonBox.ButtonBoxChild)actionArea[buttonOk];
			buttonOkChild.Position = 1;
			buttonOkChild.Expand = false;
			buttonOkChild.Fill = false;
			// ShowAll makes every child visible, but the window stays hidden until the caller
			// shows or runs it.
			if (Child != null)
			{
				Child.ShowAll();
			}
			DefaultWidth = 400;
			DefaultHeight = 158;
			// The button can take the default only because CanDefault was set to true on it
			// earlier.
			buttonOk.HasDefault = true;
			Hide();
		}

		// Returns the value the user entered in the dialog.
        public string GetValue()
        {
            // This is empty if nothing was typed after SetValue cleared the entry.
            return valueInputBox.Text;
        }

        public void SetValue(string val)
        {
            // A null or empty caption leaves the entry text, label and title unchanged, including
            // any text typed earlier.
            if (string.IsNullOrEmpty(val))
            {
                return;
            }
            valueInputBox.Text = string.Empty;
            // For example, "Signal strength" gives the label "Signal strength'...'".
            propLbl.Text = string.Format("{0}'...'", val);
            string[] words = val.Split(new Char[] { ' ' });
            // The title uses only the first space-separated word, so "Signal strength" gives
            // "Value for Signal", and a leading space gives an empty word.
            Title = string.Format("Value for {0}", (words.Length>0)?words[0]:"-");
        }
	}
}
