/*
 * A modal dialog that collects a friendly name, a device IP address typed or picked from the given
 * recent addresses, and a group name. OK starts disabled, any edit of the address box enables it,
 * and validation disables it again when the address is blank or unparseable. Pressing OK copies
 * the fields into the read-only properties and closes with DialogResult.OK, so callers read them
 * only after that result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace RalnoVan.View.DeviceOrganizer
{
	public partial class SputnikIPForm : Form
	{
		private string _ip;
		private string _friendlyName;
		private string _nodeName;

		public SputnikIPForm(ICollection recentIPs)
		{
			InitializeComponent();
			// Reset runs before the data source is bound, so OK starts disabled and the warning
			// starts hidden.
			Reset();
			recentIpSelectBox.DataSource = recentIPs;
			friendlyNameTextBox.Select();


		}

		public string DeviceIPAddress
		{
			get { return _ip; }
			private set { _ip = value; }
		}

		public string FriendlyName
		{
			get { return _friendlyName; }
			private set { _friendlyName = value; }
		}

		public string NodeName
		{
			get { return _nodeName;}
			private set { _nodeName = value;}
		}

		private void CancelButtonClicked(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}
		
		private void Reset()
		{
			okButton.Enabled = false;
			warningIcon.Image = global::RalnoVan.Settings.Resources.AlertIcon;
			warningIcon.Visible = false;
			warningText.Visible = false;

			
		}

		private void ApplyButtonClicked(object sender, EventArgs e)
		{
			FriendlyName = friendlyNameTextBox.Text;
			DeviceIPAddress = recentIpSelectBox.Text;
			NodeName = NodeNameTextBox.Text;

			//If friendlyname is null "" then make the friendly name the ip address
			if (FriendlyName.Equals(""))
			{
				FriendlyName = DeviceIPAddress;

			}

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void recentIpSelectBox_TextChanged(object sender, EventArgs e)
		{
			// Any edit hides the warning and enables OK, and the address is checked again on
			// Validating.
			okButton.Enabled = true;
			warningIcon.Visible = false;
			warningText.Visible = false;
		}

		private void recentIpSelectBox_Validating(object sender, CancelEventArgs e)
		{
			string newip = recentIpSelectBox.Text;
			bool ipAddressIsBlank = String.IsNullOrEmpty(newip) || newip.Trim() == String.Empty;
			okButton.Enabled = !ipAddressIsBlank;
			if (ipAddressIsBlank)
			{
				return;
			}
			IPAddress address;
			if (IPAddress.TryParse(newip, out address))
			{
				okButton.Enabled = true;
				warningIcon.Visible = false;
				warningText.Visible = false;
				
			}
			else
			{
				okButton.Enabled = false;
				warningIcon.Visible = true;
				warningText.Visible = true;
				
			}
		

		}
	}
}
