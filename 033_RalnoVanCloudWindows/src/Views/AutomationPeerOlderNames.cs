using System.Windows;
using System.Windows.Automation.Peers;

namespace RalnoVan.Cloud.Windows.Views
{
    /// <summary>
    /// The name the site and room views (AddRoomView, CreateSiteView) ask an element for its
    /// automation peer by, to invoke a button as if clicked.
    /// </summary>
    internal static class AutomationPeerOlderNames
    {
        extension(UIElement element)
        {
            public AutomationPeer GetAutomationPeer() => UIElementAutomationPeer.CreatePeerForElement(element);
        }
    }
}
