namespace RalnoVan.View
{
    /// <summary>
    /// The graph of the device-finder unit (DeviceFinderView lays it out beside the mini density view
    /// and the VU meter, reading its padding and GetBottomPad as the other graph views give them).
    /// </summary>
    public class DeviceFinderGraphView : GraphView
    {
    }
}
