/*
 * Wraps one checkbox whose label, Name and size come from FilterOptions. Each time the user
 * toggles it, the control raises FilterRequestEventHandler with its Name and checked state. Text
 * colour comes from a StyleProvider resolved through the shared Ninject kernel at construction.
 * SetCheckedState changes the box from code without raising the event, and the box is centred once
 * when the control loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;

namespace RalnoVan.Filters.Views
{
	public class CheckBoxFilterControl : UserControl
	{
		private StyleProvider itsStyleProvider;
		private IContainer components;
		private System.Windows.Forms.CheckBox m_checkBox1;
		public readonly RegisteredEventHandler<FilterQueryEventArgs> FilterRequestEventHandler = new RegisteredEventHandler<FilterQueryEventArgs>();

		public CheckBoxFilterControl()
		{
			this.InitializeComponent();
			initColorScheme();
		}
		public void ResetColorScheme()
		{
			m_checkBox1.ForeColor = itsStyleProvider.PrimaryTextColor;
		}
		private void initColorScheme()
		{
			// Must run after InitializeComponent, because ResetColorScheme writes to m_checkBox1.
			this.itsStyleProvider = ((IResolutionRoot)KernelContainer.Instance.Kernel).Get<StyleProvider>(Array.Empty<IParameter>());
			this.ResetColorScheme();
		}

		public void SetOption(FilterOptions filterOptions)
		{
			this.m_checkBox1.Text = filterOptions.ItsDisplayName;
			// Name doubles as the key that the filter event reports, so two controls with the same
			// placeholder text cannot be told apart.
			this.Name = filterOptions.ItsPlaceholderText;
			Size itsControlSize = filterOptions.ItsControlSize;
			// A zero width or height keeps the size set by InitializeComponent.
			if (itsControlSize.Width != 0 && filterOptions.ItsControlSize.Height != 0)
			{
				this.Size = filterOptions.ItsControlSize;
			}
		}
		
		private void m_checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.CheckBox checkBox = (System.Windows.Forms.CheckBox)sender;
			if (checkBox == null)
			{
				return;
			}
			RegisteredEventHandler<FilterQueryEventArgs> filterRequestEventHandler = FilterRequestEventHandler;
			FilterQueryEventArgs filterQueryEventArgs = new FilterQueryEventArgs(base.Name, checkBox.Checked);
			filterRequestEventHandler.Raise(this, filterQueryEventArgs);
		}

		public void SetCheckedState(bool state)
		{
			// Detaching the handler first stops a change made from code from being reported as a
			// filter request. It is reattached right after.
			this.m_checkBox1.CheckedChanged -= this.m_checkBox1_CheckedChanged;
			this.m_checkBox1.Checked = state;
			this.m_checkBox1.CheckedChanged += this.m_checkBox1_CheckedChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_checkBox1 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// m_checkBox1
			this.m_checkBox1.AutoSize = true;
			this.m_checkBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_checkBox1.Location = new System.Drawing.Point(16, 16);
			this.m_checkBox1.Name = "m_checkBox1";
			this.m_checkBox1.Size = new System.Drawing.Size(111, 19);
			this.m_checkBox1.TabIndex = 0;
			this.m_checkBox1.Text = "checkBox1";
			this.m_checkBox1.UseVisualStyleBackColor = true;
			this.m_checkBox1.CheckedChanged += new System.EventHandler(this.m_checkBox1_CheckedChanged);
			// CheckBoxFilterControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = false;
			this.Controls.Add(this.m_checkBox1);
			this.Name = "CheckBoxFilterControl";
			this.Load += new System.EventHandler(this.CheckBoxFilterControl_Load);
			this.ResumeLayout();

		}
		private void CheckBoxFilterControl_Load(object sender, EventArgs e)
		{
			this.UpdateChildLocationToCenterAlign();
		}
		public void UpdateChildLocationToCenterAlign()
		{
			// Integer division centres the box. A 200×50 control with the 111×19 box gives (44,
			// 15). This runs only on Load, so a later resize does not re-centre the box.
			this.m_checkBox1.Location = new Point((base.Size.Width - this.m_checkBox1.Width) / 2, (base.Size.Height - this.m_checkBox1.Height) / 2);
		}
	}
}
