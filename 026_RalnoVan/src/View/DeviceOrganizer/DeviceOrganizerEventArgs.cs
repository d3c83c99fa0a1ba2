using System;
using System.Windows.Forms;

namespace RalnoVan.View.DeviceOrganizer
{
	/// <summary>
	/// The tree node a hover-menu button (add, delete, edit) was pressed for.
	/// </summary>
	public class DeviceOrganizerEventArgs : EventArgs
	{
		public DeviceOrganizerEventArgs(TreeNode node)
		{
			ItsNode = node;
		}

		public TreeNode ItsNode { get; private set; }
	}

	/// <summary>
	/// The device to activate: its node's key (the leaf's unique id) and its shown name.
	/// </summary>
	public class ActivateSputnikEventArgs : EventArgs
	{
		public ActivateSputnikEventArgs(string uniqueId, string name)
		{
			ItsUniqueId = uniqueId;
			ItsName = name;
		}

		public string ItsUniqueId { get; private set; }

		public string ItsName { get; private set; }
	}
}
