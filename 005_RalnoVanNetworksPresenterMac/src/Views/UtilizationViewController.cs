/*
 * Empty class registered under the name UtilizationViewController.
 */
using Foundation;
using AppKit;

namespace RalnoVan.NetworksPresenter.Mac.Views
{
    [Register("UtilizationViewController")]
    public class UtilizationViewController
    {
    }
}
