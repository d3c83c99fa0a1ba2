using System.Collections.Generic;

namespace RalnoVan.View.DeviceOrganizer
{
	/// <summary>
	/// A group in the device organizer's tree: its name, the devices (leaves) directly under it and its sub-groups.
	/// </summary>
	public class DeviceOrganizerNode
	{
		public DeviceOrganizerNode(string name)
		{
			ItsName = name;
			ItsDeviceOrganizerLeafList = new List<DeviceOrganizerLeaf>();
			ItsDeviceOrganizerNodeList = new List<DeviceOrganizerNode>();
		}

		public string ItsName { get; private set; }

		public List<DeviceOrganizerLeaf> ItsDeviceOrganizerLeafList { get; private set; }

		public List<DeviceOrganizerNode> ItsDeviceOrganizerNodeList { get; private set; }
	}

	/// <summary>
	/// A device in the organizer's tree: the tree node is keyed by its unique id and shows its name.
	/// </summary>
	public class DeviceOrganizerLeaf
	{
		public DeviceOrganizerLeaf(string uniqueId, string name)
		{
			ItsUniqueId = uniqueId;
			ItsName = name;
		}

		public string ItsUniqueId { get; private set; }

		public string ItsName { get; private set; }
	}
}
