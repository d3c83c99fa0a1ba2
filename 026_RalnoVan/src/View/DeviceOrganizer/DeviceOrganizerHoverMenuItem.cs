using System;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.View.DeviceOrganizer
{
	/// <summary>
	/// The buttons the device organizer's hover menu shows for a kind of node, as the view wires them: add for the
	/// devices root; add, delete and edit for a group; activate, delete and edit for a device.
	/// </summary>
	public class DeviceOrganizerHoverMenuItem : UserControl
	{
		public RegisteredEventHandler<EventArgs> ActivateButtonClick = new RegisteredEventHandler<EventArgs>();

		public RegisteredEventHandler<EventArgs> AddButtonClick = new RegisteredEventHandler<EventArgs>();

		public RegisteredEventHandler<EventArgs> DeleteButtonClick = new RegisteredEventHandler<EventArgs>();

		public RegisteredEventHandler<EventArgs> EditButtonClick = new RegisteredEventHandler<EventArgs>();

		public DeviceOrganizerHoverMenuItem(HoverMenuType type)
		{
			var buttons = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
			if (type == HoverMenuType.Leaf)
				AddButton(buttons, "Activate", ActivateButtonClick);
			else
				AddButton(buttons, "Add", AddButtonClick);
			if (type != HoverMenuType.Devices)
			{
				AddButton(buttons, "Delete", DeleteButtonClick);
				AddButton(buttons, "Edit", EditButtonClick);
			}
			Controls.Add(buttons);
			AutoSize = true;
		}

		private void AddButton(FlowLayoutPanel panel, string name, RegisteredEventHandler<EventArgs> click)
		{
			var button = new Button { Name = name, Text = name, AutoSize = true };
			button.Click += (sender, e) => click.Raise(this, e);
			panel.Controls.Add(button);
		}
	}
}
