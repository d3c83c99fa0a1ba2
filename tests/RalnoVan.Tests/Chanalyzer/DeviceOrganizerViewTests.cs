using System.Linq;
using System.Windows.Forms;
using RalnoVan.View.DeviceOrganizer;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class DeviceOrganizerViewTests
	{
		/// <summary>
		/// The device organizer shows a group tree under its devices root: each device by its name, keyed by its
		/// unique id, and each group with its own devices under it.
		/// </summary>
		[Fact]
		public void OrganizerTreeShowsDevicesAndGroupsUnderTheDevicesRoot()
		{
			using (var view = new DeviceOrganizerView())
			{
				var root = new DeviceOrganizerNode("all");
				root.ItsDeviceOrganizerLeafList.Add(new DeviceOrganizerLeaf("10.0.0.7", "Lobby sensor"));
				var lab = new DeviceOrganizerNode("Lab");
				lab.ItsDeviceOrganizerLeafList.Add(new DeviceOrganizerLeaf("10.0.0.9", "Bench sensor"));
				root.ItsDeviceOrganizerNodeList.Add(lab);

				view.AddDeviceOrganizerTree(root);

				var tree = (TreeView)view.Controls.Find("deviceOrganizerTreeView", true).Single();
				TreeNode devices = tree.Nodes["RootNode"];
				Assert.Equal(new[] { "Lab", "Lobby sensor" }, devices.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
				Assert.Equal("10.0.0.7", devices.Nodes[1].Name);
				TreeNode group = devices.Nodes[0];
				Assert.Equal("Node", group.Name);
				Assert.Equal("Bench sensor", group.Nodes["10.0.0.9"].Text);
			}
		}
	}
}
