/*
 * Shows a device tree in an owner-drawn TreeView and turns hover-menu button presses into events
 * for other code to handle. AddDeviceOrganizerTree fills the tree under a fixed root keyed
 * "RootNode". Group nodes are all keyed "Node" and leaves are keyed by their unique id, and those
 * keys decide which of three context menus a hover opens. Hovering stores the node in
 * mouseHoverNode, and each menu button handler raises its event for that stored node and then
 * hides the menus. A node tagged "MouseOver" gets a red dot drawn after its text.
 */
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RalnoVan.View.DeviceOrganizer
{
	/// <summary>
	/// DeviceOrganizerView
	/// </summary>
	public partial class DeviceOrganizerView : UserControl
	{
		/// <summary>
		/// DeviceOrganizerView
		/// </summary>
		public DeviceOrganizerView()
		{
			// The designer must run first, because the root node and hover menus below use the
			// TreeView and ContextMenuStrip fields it creates.
			InitializeComponent();
			// The key "RootNode" is what AddDeviceOrganizerTree and the hover and click handlers
			// look up, while its visible text is the enum name.
			deviceOrganizerTreeView.Nodes.Add("RootNode", HoverMenuType.Devices.ToString());
			InitializeHoverMenu();
		}

		/// <summary>
		/// ContextMenuClick
		/// </summary>
		public RegisteredEventHandler<ActivateSputnikEventArgs> ActivateSputnikEvent = new RegisteredEventHandler<ActivateSputnikEventArgs>();

		/// <summary>
		/// ContextMenuClick
		/// </summary>
		public RegisteredEventHandler<DeviceOrganizerEventArgs> CreateNewEvent = new RegisteredEventHandler<DeviceOrganizerEventArgs>();

		/// <summary>
		/// ContextMenuClick
		/// </summary>
		public RegisteredEventHandler<DeviceOrganizerEventArgs> DeleteEvent = new RegisteredEventHandler<DeviceOrganizerEventArgs>();

		/// <summary>
		/// ContextMenuClick
		/// </summary>
		public RegisteredEventHandler<DeviceOrganizerEventArgs> EditEvent = new RegisteredEventHandler<DeviceOrganizerEventArgs>();

		/// <summary>
		/// These strips serve leaves, groups and the root, in that order; the designer creates them
		/// and InitializeHoverMenu fills each one with a hosted control.
		/// </summary>
		private ContextMenuStrip hoverMenuNodesDoubleClick;
		private ContextMenuStrip hoverMenuDevicesDoubleClick;
		private ContextMenuStrip hoverMenuDevices;
		/// <summary>
		/// The hover handler sets this each time a menu opens, and every menu button handler acts
		/// on it.
		/// </summary>
		private TreeNode mouseHoverNode;
		private DeviceOrganizerHoverMenuItem hoverMenu_Devices;
		private DeviceOrganizerHoverMenuItem hoverMenu_NodesDoubleClick;
		private DeviceOrganizerHoverMenuItem hoverMenu_DevicesDoubleClick;

		#region Methods

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			// Unhooks the draw handler and the menu button handlers that InitializeHoverMenu
			// added, before the base control is disposed.
			deviceOrganizerTreeView.DrawNode -= DeviceOrganizerTreeViewDrawNode;
			UnregisterDeviceOrganizerHoverMenu();

			base.Dispose();
		}

		/// <summary>
		/// AddDeviceOrganizerTree
		/// </summary>
		/// <param name="rootNode"></param>
		public void AddDeviceOrganizerTree(DeviceOrganizerNode rootNode)
		{
			// Direct leaves of the model root become children of the "RootNode" tree node, keyed
			// by unique id so the hover and click handlers can tell them from groups. They are
			// appended to whatever the root already holds.
			foreach (var leaf in rootNode.ItsDeviceOrganizerLeafList)
				deviceOrganizerTreeView.Nodes["RootNode"].Nodes.Add(leaf.ItsUniqueId, leaf.ItsName);

			AddNodes(deviceOrganizerTreeView.Nodes["RootNode"], rootNode.ItsDeviceOrganizerNodeList);

			deviceOrganizerTreeView.Nodes["RootNode"].Expand();

			SortTree();
		}

		/// <summary>
		/// SortTree - method wrapper for simplicity in case we need to add additional capabilities
		/// </summary>
		public void SortTree()
		{
			// With no TreeViewNodeSorter set, TreeView.Sort orders every level alphabetically by
			// node text.
			deviceOrganizerTreeView.Sort();
		}

		/// <summary>
		/// Works depth-first: each group becomes a node keyed "Node" under baseNode, gets its
		/// leaves keyed by unique id, then gets its own groups by recursion. For example, group A
		/// holding leaf x and group B yields A &gt; x and A &gt; B, with B filled the same way.
		/// </summary>
		private void AddNodes(TreeNode baseNode, IEnumerable<DeviceOrganizerNode> nodes)
		{
			foreach (var treeNode in nodes)
			{
				var nodeToAdd = baseNode.Nodes.Add("Node", treeNode.ItsName);

				foreach (var leaf in treeNode.ItsDeviceOrganizerLeafList)
					nodeToAdd.Nodes.Add(leaf.ItsUniqueId, leaf.ItsName);

				AddNodes(nodeToAdd, treeNode.ItsDeviceOrganizerNodeList);
			}
		}

		/// <summary>
		/// The leaf menu's Activate button raises ActivateSputnikEvent with the hovered leaf's key
		/// and text, hides the menus, and tags the leaf so the draw handler paints the red dot on
		/// its next draw.
		/// </summary>
		private void HoverMenu_PlaceholderButtons(object sender, EventArgs e)
		{
			ActivateSputnikEvent.Raise(sender, new ActivateSputnikEventArgs(mouseHoverNode.Name, mouseHoverNode.Text));

			CloseAllButtons();

			mouseHoverNode.Tag = "MouseOver";
		}

		/// <summary>
		/// The root and group menus share this handler, and subscribers receive the hovered node
		/// through DeviceOrganizerEventArgs.
		/// </summary>
		private void HoverMenu_AddButtonClicked(object sender, EventArgs e)
		{
			CreateNewEvent.Raise(sender, new DeviceOrganizerEventArgs(mouseHoverNode));

			CloseAllButtons();
		}

		/// <summary>
		/// The group and leaf menus share this handler, so which kind of node is affected depends
		/// only on mouseHoverNode.
		/// </summary>
		private void HoverMenu_DeleteButtonClicked(object sender, EventArgs e)
		{
			DeleteEvent.Raise(sender, new DeviceOrganizerEventArgs(mouseHoverNode));

			CloseAllButtons();
		}

		private void HoverMenu_EditButtonClicked(object sender, EventArgs e)
		{
			EditEvent.Raise(sender, new DeviceOrganizerEventArgs(mouseHoverNode));

			CloseAllButtons();
		}

		private void DeviceOrganizerTreeViewDrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			// DrawMode is OwnerDrawText, so the text is drawn here, always with the lime brush
			// whatever ForeColor is set to.
			e.Graphics.DrawString(e.Node.Text, Font, Brushes.Lime, e.Bounds);

			if (e.Node.Tag != null)
				if (e.Node.Tag.Equals("MouseOver"))
				{
					// The dot is a circle ItemHeight - 2 across, placed 3 pixels right of the
					// node's text bounds and filled with a top-to-bottom gradient of darker to
					// brighter red. With an ItemHeight of 18 it is 16 pixels wide.
					var bounds = e.Node.Bounds;
					using (Brush gradientBrush =
						new LinearGradientBrush(
							 new Point(bounds.Right + 3, e.Bounds.Top),
							 new Point(e.Node.Bounds.Right + 3, e.Bounds.Bottom),
							 Color.FromArgb(170, 0, 0),
							 Color.FromArgb(220, 0, 0)))
					{
						e.Graphics.FillEllipse(gradientBrush, e.Node.Bounds.Right + 3, e.Bounds.Top, deviceOrganizerTreeView.ItemHeight - 2, deviceOrganizerTreeView.ItemHeight - 2);
						e.Graphics.DrawEllipse(new Pen(Color.FromArgb(50, 0, 0)), e.Node.Bounds.Right + 3, e.Bounds.Top, deviceOrganizerTreeView.ItemHeight - 2, deviceOrganizerTreeView.ItemHeight - 2);
					}
				}
		}

		/// <summary>
		/// The designer wires this to NodeMouseDoubleClick. Only leaves pass the key test, since
		/// the root and groups carry fixed keys; a leaf raises ActivateSputnikEvent with its id and
		/// text and gets the "MouseOver" tag.
		/// </summary>
		private void DeviceOrganizerTreeViewNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (!e.Node.Name.Equals("Node") && !e.Node.Name.Equals("RootNode"))
			{
				ActivateSputnikEvent.Raise(this, new ActivateSputnikEventArgs(e.Node.Name, e.Node.Text));
				e.Node.Tag = "MouseOver";
			}
		}

		private void DeviceOrganizerTreeViewNodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
		{
			// Centres the menu vertically on the node. With a menu height of 30 and a node height
			// of 16, the offset is 15 - 8 = 7, so the menu top sits 7 pixels above the node top.
			// The group menu's height is used for all three menus.
			int middleMenuOffset = hoverMenuDevicesDoubleClick.Height / 2 - e.Node.Bounds.Height / 2;

			// The node key chooses the menu: the root gets the Add-only menu, groups get
			// Add/Delete/Edit, and leaves get Activate/Delete/Edit. Each menu opens 10 pixels
			// right of the node.
			if (e.Node.Name.Equals("RootNode"))
				hoverMenuDevices.Show(this, e.Node.Bounds.Right + 10, e.Node.Bounds.Top - middleMenuOffset);
			else if (e.Node.Name.Equals("Node"))
				hoverMenuDevicesDoubleClick.Show(this, e.Node.Bounds.Right + 10, e.Node.Bounds.Top - middleMenuOffset);
			else
				hoverMenuNodesDoubleClick.Show(this, e.Node.Bounds.Right + 10, e.Node.Bounds.Top - middleMenuOffset);

			mouseHoverNode = e.Node;
		}

		private void UserControlEnabledChanged(object sender, EventArgs e)
		{
			// When enabled, text and lines take the scheme's label colour; node back colours are
			// changed only in the disabled branch.
			if (Enabled)
			{
				// sets the tree control colors back to default
				deviceOrganizerTreeView.ForeColor = ColorSchemes.Instance.ItsDisplayScheme.LabelForeColor;
				deviceOrganizerTreeView.LineColor = ColorSchemes.Instance.ItsDisplayScheme.LabelForeColor;

				return;
			}

			// sets the tree control colors to gray out the form
			deviceOrganizerTreeView.ForeColor = Color.DimGray;
			deviceOrganizerTreeView.LineColor = Color.DimGray;

			// Every node at any depth gets the scheme's back colour.
			SetControlBackColorRecursive(deviceOrganizerTreeView.Nodes, ColorSchemes.Instance.ItsDisplayScheme.BackColor);
		}

		private void CloseAllButtons()
		{
			hoverMenuDevicesDoubleClick.Hide();
			hoverMenuDevices.Hide();
			hoverMenuNodesDoubleClick.Hide();
		}

		#endregion

		#region Properties

		private TreeNode ItsHoverNode
		{
			get { return mouseHoverNode; }
			set { mouseHoverNode = value; }
		}

		private DeviceOrganizerHoverMenuItem ItsHoverMenu_Devices
		{
			get { return hoverMenu_Devices; }
			set { hoverMenu_Devices = value; }
		}

		private DeviceOrganizerHoverMenuItem ItsHoverMenu_NodesDoubleClick
		{
			get { return hoverMenu_NodesDoubleClick; }
			set { hoverMenu_NodesDoubleClick = value; }
		}

		private DeviceOrganizerHoverMenuItem ItsHoverMenu_DevicesDoubleClick
		{
			get { return hoverMenu_DevicesDoubleClick; }
			set { hoverMenu_DevicesDoubleClick = value; }
		}

		#endregion

		#region Private Methods

		private void InitializeHoverMenu()
		{
			// Each strip hosts one DeviceOrganizerHoverMenuItem through a ToolStripControlHost and
			// is sized to it plus 16 wide and 4 high, so a 120 x 22 item gives a 136 x 26 strip.
			// The group strip gets the Node type, the root strip gets Devices and the leaf strip
			// gets Leaf.
			ItsHoverMenu_DevicesDoubleClick = new DeviceOrganizerHoverMenuItem(HoverMenuType.Node);
			var devicesMenuHost = new ToolStripControlHost(hoverMenu_DevicesDoubleClick);
			hoverMenuDevicesDoubleClick.Items.Insert(0, devicesMenuHost);
			hoverMenuDevicesDoubleClick.Width = hoverMenu_DevicesDoubleClick.Width + 16;
			hoverMenuDevicesDoubleClick.Height = hoverMenu_DevicesDoubleClick.Height + 4;


			ItsHoverMenu_Devices = new DeviceOrganizerHoverMenuItem(HoverMenuType.Devices);
			devicesMenuHost = new ToolStripControlHost(hoverMenu_Devices);
			hoverMenuDevices.Items.Insert(0, devicesMenuHost);
			hoverMenuDevices.Width = hoverMenu_Devices.Width + 16;
			hoverMenuDevices.Height = hoverMenu_Devices.Height + 4;


			ItsHoverMenu_NodesDoubleClick = new DeviceOrganizerHoverMenuItem(HoverMenuType.Leaf);
			devicesMenuHost = new ToolStripControlHost(hoverMenu_NodesDoubleClick);
			hoverMenuNodesDoubleClick.Items.Insert(0, devicesMenuHost);
			hoverMenuNodesDoubleClick.Width = hoverMenu_NodesDoubleClick.Width + 16;
			hoverMenuNodesDoubleClick.Height = hoverMenu_NodesDoubleClick.Height + 4;


			// Handlers are hooked only after all three items exist, because
			// RegisterDeviceOrganizerHoverMenu dereferences each of them.
			deviceOrganizerTreeView.DrawNode += DeviceOrganizerTreeViewDrawNode;

			RegisterDeviceOrganizerHoverMenu();
		}

		private void SetControlBackColorRecursive(TreeNodeCollection nodesList, Color color)
		{
			// A null collection ends the recursion, while a leaf's empty collection just skips the
			// loop.
			if (nodesList == null)
				return;

			foreach (TreeNode node in nodesList)
			{
				node.BackColor = color;
				SetControlBackColorRecursive(node.Nodes, color);
			}
		}

		/// <summary>
		/// Mirrors RegisterDeviceOrganizerHoverMenu handler for handler, so Dispose detaches each
		/// subscription made there.
		/// </summary>
		private void UnregisterDeviceOrganizerHoverMenu()
		{
			hoverMenu_Devices.AddButtonClick.ItsEvent -= HoverMenu_AddButtonClicked;

			hoverMenu_DevicesDoubleClick.AddButtonClick.ItsEvent -= HoverMenu_AddButtonClicked;
			hoverMenu_DevicesDoubleClick.DeleteButtonClick.ItsEvent -= HoverMenu_DeleteButtonClicked;
			hoverMenu_DevicesDoubleClick.EditButtonClick.ItsEvent -= HoverMenu_EditButtonClicked;

			hoverMenu_NodesDoubleClick.ActivateButtonClick.ItsEvent -= HoverMenu_PlaceholderButtons;
			hoverMenu_NodesDoubleClick.DeleteButtonClick.ItsEvent -= HoverMenu_DeleteButtonClicked;
			hoverMenu_NodesDoubleClick.EditButtonClick.ItsEvent -= HoverMenu_EditButtonClicked;
		}

		private void RegisterDeviceOrganizerHoverMenu()
		{
			hoverMenu_Devices.AddButtonClick.ItsEvent += HoverMenu_AddButtonClicked;

			hoverMenu_DevicesDoubleClick.AddButtonClick.ItsEvent += HoverMenu_AddButtonClicked;
			hoverMenu_DevicesDoubleClick.DeleteButtonClick.ItsEvent += HoverMenu_DeleteButtonClicked;
			hoverMenu_DevicesDoubleClick.EditButtonClick.ItsEvent += HoverMenu_EditButtonClicked;

			hoverMenu_NodesDoubleClick.ActivateButtonClick.ItsEvent += HoverMenu_PlaceholderButtons;
			hoverMenu_NodesDoubleClick.DeleteButtonClick.ItsEvent += HoverMenu_DeleteButtonClicked;
			hoverMenu_NodesDoubleClick.EditButtonClick.ItsEvent += HoverMenu_EditButtonClicked;
		}

		#endregion
	}
}
