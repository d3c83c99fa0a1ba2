/*
 * Hosts a WPF marker table inside a Windows Forms user control through an ElementHost docked to
 * the left. The constructor builds the host with the table as its child. It then gives the table a
 * MarkerController from the Ninject kernel as its data context and paints the control with the
 * display color scheme. Every size change of the control resizes the host to match.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Ninject;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Markers;

namespace RalnoVan.View
{
	public class MarkerView : UserControl
	{

		private readonly StyleProvider _styleProvider;

		private readonly MarkerTableView _markerTableView = DependencyInjection.Instance.ItsKernel.Get<MarkerTableView>(Array.Empty<Ninject.Parameters.IParameter>());

		private IContainer components;

		private ElementHost _elementHost;

		public MarkerView(MarkerTableView markerTableView, StyleProvider styleProvider)
		{
			this._styleProvider = styleProvider;
			this._markerTableView = markerTableView;
			this.InitializeComponent();
			// Runs after InitializeComponent, so the resource display name and the scheme back
			// color replace the designer's "MarkersView" name and black background.
			this.InitializeView();
		}

		private void InitializeView()
		{
			string displayName = RalnoVan.Resources.Properties.Resources.MarkersTableDisplayName;
			base.Name = displayName;
			this._markerTableView.DataContext = DependencyInjection.Instance.ItsKernel.Get<MarkerController>(Array.Empty<Ninject.Parameters.IParameter>());
			this.ResetColorScheme();
		}

		public void ResetColorScheme()
		{
			this.ApplyColorScheme();
		}

		private void ApplyColorScheme()
		{
			base.BackColor = this._styleProvider.ItsDisplayColorScheme.ItsBackColor;
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			this.ResizeElementHost();
		}

		private void ResizeElementHost()
		{
			// A negative width falls back to 250: a width of -5 gives 250 at the current height,
			// while zero or positive widths pass through unchanged.
			this._elementHost.Size = new Size((base.Size.Width < 0 ? 250 : base.Size.Width), base.Size.Height);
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
			this._elementHost = new ElementHost();
			base.SuspendLayout();
			this._elementHost.BackColor = SystemColors.Window;
			this._elementHost.Dock = DockStyle.Left;
			this._elementHost.Location = new Point(0, 0);
			this._elementHost.Size = new Size(802, 357);
			this._elementHost.TabIndex = 0;
			this._elementHost.Child = this._markerTableView;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.AutoScroll = true;
			base.BackColor = Color.Black;
			base.Controls.Add(this._elementHost);
			base.Name = "MarkersView";
			base.Size = new Size(813, 316);
			base.SizeChanged += this.OnSizeChanged;
			base.ResumeLayout(false);
		}

	}
}
