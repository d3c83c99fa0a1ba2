/*
 * A two-option toggle built from two flat buttons: option 1 is the left button and option 2 is the
 * right. A click goes through toggleChanged, which sets ItsSelectedOption (recoloring both
 * buttons) and then raises ToggleChangedEvent. Assigning ItsSelectedOption directly recolors the
 * buttons but raises no event. Colors come from a StyleProvider resolved from the Ninject kernel,
 * and each button's Paint handler draws a filled circle only on the selected button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RalnoVan.Chrome;

using Ninject;

using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Filters.Views
{
	public class ToggleButton : UserControl
	{
		public ToggleButton()
		{
			InitializeComponent();

			// Must run before InitializeStyle, which reads every color through _styleProvider.
			InitializeStyleProvider();

			InitializeStyle();
		}

		/// <summary>
		/// Starts at 1, so the left option shows as selected on creation; values other than 1 and 2
		/// are not rejected.
		/// </summary>
		private int _itsSelectedOption = 1;
		protected StyleProvider _styleProvider;

		private IContainer components;
		private Button _leftButton;
		private Button _rightButton;

		/// <summary>
		/// The text displayed in the left side of the toggle button
		/// </summary>
		public string ItsOptionOneText
		{
			set { _leftButton.Text = value; }
		}

		/// <summary>
		/// The text displayed in the right side of the toggle button
		/// </summary>
		public string ItsOptionTwoText
		{
			set { _rightButton.Text = value; }
		}

		/// <summary>
		/// Used to set and get the selected selected option
		/// </summary>
		public int ItsSelectedOption
		{
			get { return _itsSelectedOption; }

			set
			{
				_itsSelectedOption = value;
				// Recolors on every assignment, even when the value is unchanged.
				SetColorScheme();
			}
		}

		/// <summary>
		/// Returns the text of the selected option.
		/// </summary>
		public string ItsSelectedOptionText
		{
			get
			{
				// Left button is option one
				if (ItsSelectedOption == 1)
					return _leftButton.Text;
				// Right button is option two
				else
					return _rightButton.Text;
			}
		}

		/// <summary>
		/// Raised when ItsSelectedOption changes. Does not fire if the option is set instead of toggled.
		/// </summary>
		public RegisteredEventHandler<SingleEventArgs<int>> ToggleChangedEvent = new RegisteredEventHandler<SingleEventArgs<int>>();

		/// <summary>
		/// Forces a color scheme change.
		/// </summary>
		public void ResetColorScheme()
		{
			SetColorScheme();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void SetBackgroundImage(object sender, PaintEventArgs e)
		{
			// Both buttons share this Paint handler, so these checks skip painting on the
			// unselected button.
			if (ItsSelectedOption == 1 && sender != _leftButton)
				return;

			if (ItsSelectedOption == 2 && sender != _rightButton)
				return;

			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			SolidBrush ellipseBrush = new SolidBrush(_styleProvider.ChromeColors.BlueToggleButton);

			// Centers the circle vertically from the left button's height; for example, a height
			// of 30 gives 30 / 2 - 3 = 12.
			int yCoordinate = (_leftButton.Height / 2) - 2 - 1;

			int diameter = EmbeddedArrayLoader.GetInt(21);
			// Coordinates are relative to the button being painted, so the same x places the
			// circle identically on either button.
			graphics.FillEllipse(ellipseBrush, EmbeddedArrayLoader.GetInt(16), yCoordinate, diameter, diameter);
		}

		private void toggleChanged(object sender, EventArgs e)
		{
			// Any sender other than the left button counts as option 2.
			int clickedOption = sender == _leftButton ? 1 : 2;

			// Clicking the already selected side does nothing and raises no event.
			if (clickedOption == ItsSelectedOption)
				return;

			// Assigning through the property recolors both buttons before subscribers are
			// notified.
			ItsSelectedOption = clickedOption;

			// fire event when this changed.
			ToggleChangedEvent.Raise(this, new SingleEventArgs<int>(ItsSelectedOption));
		}

		private void InitializeStyleProvider()
		{
			_styleProvider = KernelContainer.Instance.Kernel.Get<StyleProvider>();
		}

		private void SetColorScheme()
		{
			Color selectedColor = _styleProvider.ChromeColors.ToggleButtonSelected;
			Color unselectedColor = _styleProvider.ChromeColors.ToggleButton;

			Color leftColor = ItsSelectedOption == 1 ? selectedColor : unselectedColor;
			_leftButton.FlatAppearance.BorderColor = leftColor;
			_leftButton.BackColor = leftColor;

			Color rightColor = ItsSelectedOption == 2 ? selectedColor : unselectedColor;
			_rightButton.FlatAppearance.BorderColor = rightColor;
			_rightButton.BackColor = rightColor;
		}

		private void InitializeStyle()
		{
			_leftButton.ForeColor = _styleProvider.ChromeColors.ToggleButtonText;
			_rightButton.ForeColor = _styleProvider.ChromeColors.ToggleButtonText;

			// One bold font, built from the left button's family and size, is shared by both
			// buttons.
			Font font = new Font(_leftButton.Font.FontFamily, _leftButton.Font.Size, FontStyle.Bold);
			_rightButton.Font = font;
			_leftButton.Font = font;

			SetColorScheme();
		}

		private void InitializeComponent()
		{
			_leftButton = new Button();
			_rightButton = new Button();
			SuspendLayout();
			// 
			// _leftButton
			// 
			_leftButton.Dock = DockStyle.Left;
			_leftButton.FlatAppearance.BorderSize = 0;
			_leftButton.FlatStyle = FlatStyle.Flat;
			_leftButton.Location = new Point(1, 1);
			_leftButton.Name = ResourceStrings.Lookup(14446);
			_leftButton.Size = new Size(EmbeddedArrayLoader.GetInt(29), EmbeddedArrayLoader.GetInt(28));
			_leftButton.TabIndex = 0;
			_leftButton.Text = "Year";
			_leftButton.UseVisualStyleBackColor = false;
			_leftButton.Click += toggleChanged;
			_leftButton.Paint += SetBackgroundImage;
			// 
			// _rightButton
			// 
			_rightButton.Dock = DockStyle.Right;
			_rightButton.FlatAppearance.BorderSize = 0;
			_rightButton.FlatStyle = FlatStyle.Flat;
			_rightButton.Location = new Point(EmbeddedArrayLoader.GetInt(50), 1);
			_rightButton.Name = ResourceStrings.Lookup(14515);
			_rightButton.Padding = new Padding(1);
			_rightButton.Size = new Size(EmbeddedArrayLoader.GetInt(29), EmbeddedArrayLoader.GetInt(28));
			_rightButton.TabIndex = 1;
			_rightButton.Text = "Month";
			_rightButton.UseVisualStyleBackColor = false;
			_rightButton.Click += toggleChanged;
			_rightButton.Paint += SetBackgroundImage;
			// 
			// ToggleButton
			// 
			AutoScaleDimensions = new SizeF(EmbeddedArrayLoader.GetFloat(4), EmbeddedArrayLoader.GetFloat(5));
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_rightButton);
			Controls.Add(_leftButton);
			Name = "ToggleButton";
			Padding = new Padding(1);
			Size = new Size(EmbeddedArrayLoader.GetInt(15), EmbeddedArrayLoader.GetInt(51));
			ResumeLayout(false);
		}
	}
}
