namespace RalnoVan.View
{
    using System.Windows.Controls;

    /// <summary>
    /// The site/room snapshot panel the main form hosts in its graph area: the site chooser, the
    /// uninitialised-site notice, the room list and the no-room notice. Each child takes the
    /// shared SnapshotViewModel from the Ninject kernel itself, so this view is built only once
    /// the kernel is set up.
    /// </summary>
    public partial class CaptureRoomSnapshotView : UserControl
    {
        public CaptureRoomSnapshotView()
        {
            InitializeComponent();
        }
    }
}
