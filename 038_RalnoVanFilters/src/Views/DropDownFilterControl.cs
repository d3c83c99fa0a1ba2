/*
 * A WinForms control that shows a read-only text box and a drop-down arrow button inside a panel.
 * Clicking the panel, the text or the button opens a Popup that hosts a CheckBoxListPopup. The
 * constructor builds the child controls, then resolves a StyleProvider from the Ninject kernel and
 * colors the controls, then creates the popup and registers for its item-check events. SetOption
 * fills the checkbox list and sizes the popup. Each toggle is passed on through
 * FilterRequestEventHandler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Resources;
using Ninject;
using PopupControl;

namespace RalnoVan.Filters.Views
{
	public class DropDownFilterControl : UserControl, IDisposable
	{
		private StyleProvider _styleProvider;

		private Popup itsFilterPopup;

		private CheckBoxListPopup itsFilterPopupContainer;

		private IContainer components;

		private Panel filterOptionsPanel;

		private Button filterListButton;

		private TextBox filterOptionLabel;

		private Popup _itsFilterPopup
		{
			get
			{
				return itsFilterPopup;
			}
			set
			{
				itsFilterPopup = value;
			}
		}

		public CheckBoxListPopup ItsFilterPopupContainer
		{
			get
			{
				return itsFilterPopupContainer;
			}
			private set
			{
				itsFilterPopupContainer = value;
			}
		}

		/// <summary>
		/// Subscribers get one notification for each checkbox state change, carrying the checkbox
		/// text and true only when the new state is Checked.
		/// </summary>
		public readonly RegisteredEventHandler<FilterQueryEventArgs> FilterRequestEventHandler = new RegisteredEventHandler<FilterQueryEventArgs>();

		public DropDownFilterControl()
		{
			// The order matters: ApplyColorScheme writes to the child controls, so those must
			// exist first, and SetOption and Dispose rely on the popup that is created last.
			InitializeComponent();
			InitializeStyleProvider();
			InitializeFilterPopup();
		}

		public new void Dispose()
		{
			// The handler is removed first so that check events stop reaching subscribers while
			// the popup and its container are disposed.
			ItsFilterPopupContainer.ItemCheckEventHandler.Remove(_styleProvider_ItemCheckEventHandler);
			_itsFilterPopup.Dispose();
			ItsFilterPopupContainer.Dispose();
			base.Dispose();
		}

		public void ResetColorScheme()
		{
			if (ItsFilterPopupContainer != null)
			{
				ItsFilterPopupContainer.ResetColorScheme();
			}
			ApplyColorScheme();
		}

		private void InitializeStyleProvider()
		{
			_styleProvider = KernelContainer.Instance.Kernel.Get<StyleProvider>();
			ApplyColorScheme();
		}

		private void ApplyColorScheme()
		{
			Color backColor = _styleProvider.ColorScheme.BackgroundColor;
			filterOptionsPanel.BackColor = backColor;
			filterListButton.BackColor = backColor;
			filterListButton.FlatAppearance.BorderColor = backColor;
			filterOptionLabel.BackColor = backColor;
			filterOptionLabel.ForeColor = _styleProvider.ColorScheme.ForegroundColor;
		}

		public void SetOption(FilterOptions option)
		{
			// The label takes the option's width minus the arrow button, so a 150-pixel option
			// with a 20-pixel button leaves 130.
			filterOptionLabel.Width = option.Size.Width - filterListButton.Width;
			filterOptionLabel.Text = option.DisplayText;
			ItsFilterPopupContainer.SetItems(option.Options);
			// The height is a base value plus the height of every control that SetItems has just
			// placed in the container, so SetItems must run first.
			int height = EmbeddedArrayLoader.GetInt(23);
			for (int i = 0; i < ItsFilterPopupContainer.Controls.Count; i++)
			{
				height += ItsFilterPopupContainer.Controls[i].Height;
			}
			_itsFilterPopup.Height = height;
			// The width grows in both branches, from the popup's current width, so each call adds
			// to the width left by earlier calls.
			if (ItsFilterPopupContainer.VerticalScroll.Visible)
			{
				_itsFilterPopup.Width = _itsFilterPopup.Width + EmbeddedArrayLoader.GetInt(21);
			}
			else
			{
				_itsFilterPopup.Width = _itsFilterPopup.Width + SystemInformation.VerticalScrollBarWidth;
			}
		}

		public void UncheckOptionAt(int i)
		{
			ItsFilterPopupContainer.UncheckOptionAt(i);
		}

		private void _styleProvider_ItemCheckEventHandler(object sender, ItemCheckEventArgs e)
		{
			// Only CheckBox senders raise a filter request; any other sender is ignored.
			CheckBox checkBox = sender as CheckBox;
			if (checkBox == null)
			{
				return;
			}
			FilterRequestEventHandler.Notify(this, new FilterQueryEventArgs(checkBox.Text, e.NewValue == CheckState.Checked));
		}

		private void InitializeFilterPopup()
		{
			ItsFilterPopupContainer = new CheckBoxListPopup();
			_itsFilterPopup = new Popup(ItsFilterPopupContainer);
			// Animations are taken from the lookup only when the system's menu animation setting
			// is on.
			if (SystemInformation.IsMenuAnimationEnabled)
			{
				_itsFilterPopup.ShowingAnimation = (PopupAnimations)EmbeddedArrayLoader.GetInt(19);
				_itsFilterPopup.HidingAnimation = (PopupAnimations)EmbeddedArrayLoader.GetInt(20);
			}
			else
			{
				_itsFilterPopup.HidingAnimation = PopupAnimations.None;
				_itsFilterPopup.ShowingAnimation = PopupAnimations.None;
			}
			ItsFilterPopupContainer.ItemCheckEventHandler.Add(_styleProvider_ItemCheckEventHandler);
		}

		private void ShowFilterPopup()
		{
			_itsFilterPopup.Show(filterOptionsPanel);
		}

		private void filterListButton_Click(object sender, EventArgs e)
		{
			ShowFilterPopup();
		}

		private void DropDownFilterControl_Load(object sender, EventArgs e)
		{
			// This centers the label vertically; a 30-pixel panel and a 14-pixel label give a top
			// of 15 - 7 = 8.
			filterOptionLabel.Top = filterOptionsPanel.Height / 2 - filterOptionLabel.Height / 2;
		}

		private void filterOptionLabel_Enter(object sender, EventArgs e)
		{
			// Focus moves off the read-only text box to the panel.
			filterOptionsPanel.Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			filterOptionsPanel = new Panel();
			filterOptionLabel = new TextBox();
			filterListButton = new Button();
			filterOptionsPanel.SuspendLayout();
			SuspendLayout();
			filterOptionsPanel.Controls.Add(filterListButton);
			filterOptionsPanel.Controls.Add(filterOptionLabel);
			filterOptionsPanel.Dock = (DockStyle)EmbeddedArrayLoader.GetInt(21);
			filterOptionsPanel.Location = new Point(EmbeddedArrayLoader.GetInt(22), EmbeddedArrayLoader.GetInt(22));
			filterOptionsPanel.Name = ResourceStrings.Lookup(15179);
			filterOptionsPanel.Size = new Size(EmbeddedArrayLoader.GetInt(34), EmbeddedArrayLoader.GetInt(27));
			filterOptionsPanel.TabIndex = EmbeddedArrayLoader.GetInt(42);
			filterOptionsPanel.Click += filterListButton_Click;
			filterOptionLabel.ReadOnly = true;
			filterOptionLabel.BorderStyle = BorderStyle.None;
			filterOptionLabel.Cursor = Cursors.Hand;
			filterOptionLabel.AutoSize = true;
			filterOptionLabel.Dock = (DockStyle)EmbeddedArrayLoader.GetInt(21);
			filterOptionLabel.Anchor = (AnchorStyles)EmbeddedArrayLoader.GetInt(23);
			filterOptionLabel.Multiline = true;
			filterOptionLabel.Font = new Font(ResourceStrings.Lookup(15169), EmbeddedArrayLoader.GetFloat(1));
			filterOptionLabel.Location = new Point(EmbeddedArrayLoader.GetInt(22), EmbeddedArrayLoader.GetInt(22));
			filterOptionLabel.Name = ResourceStrings.Lookup(14501);
			filterOptionLabel.Size = new Size(EmbeddedArrayLoader.GetInt(35), EmbeddedArrayLoader.GetInt(43));
			filterOptionLabel.TabIndex = EmbeddedArrayLoader.GetInt(42);
			filterOptionLabel.Text = ResourceStrings.Lookup(15210);
			filterOptionLabel.Enter += filterOptionLabel_Enter;
			filterOptionLabel.Click += filterListButton_Click;
			filterListButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			filterListButton.BackgroundImage = Icons.DropDownArrow;
			filterListButton.BackgroundImageLayout = ImageLayout.Center;
			filterListButton.Cursor = Cursors.Hand;
			filterListButton.Dock = (DockStyle)EmbeddedArrayLoader.GetInt(22);
			filterListButton.FlatAppearance.BorderSize = 0;
			filterListButton.FlatStyle = FlatStyle.Flat;
			filterListButton.Location = new Point(EmbeddedArrayLoader.GetInt(30), 0);
			filterListButton.Name = ResourceStrings.Lookup(14824);
			filterListButton.Size = new Size(EmbeddedArrayLoader.GetInt(2), EmbeddedArrayLoader.GetInt(27));
			filterListButton.TabIndex = EmbeddedArrayLoader.GetInt(28);
			filterListButton.UseVisualStyleBackColor = false;
			filterListButton.Click += filterListButton_Click;
			AutoScaleDimensions = new SizeF(EmbeddedArrayLoader.GetFloat(4), EmbeddedArrayLoader.GetFloat(5));
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Transparent;
			Controls.Add(filterOptionsPanel);
			DoubleBuffered = true;
			Name = ResourceStrings.Lookup(14778);
			Padding = new Padding(EmbeddedArrayLoader.GetInt(22));
			Size = new Size(EmbeddedArrayLoader.GetInt(44), EmbeddedArrayLoader.GetInt(42));
			Load += DropDownFilterControl_Load;
			filterOptionsPanel.ResumeLayout(false);
			filterOptionsPanel.PerformLayout();
			ResumeLayout(false);
		}
	}
}
