/*
 * Enumerates the three hover menu kinds, Devices, Node and Leaf, for the device organizer view.
 */
namespace RalnoVan.View.DeviceOrganizer
{
    public enum HoverMenuType
    {
        Devices, Node, Leaf
    }
}
