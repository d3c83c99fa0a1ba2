using System.ComponentModel.Composition;
using RalnoVan.inSSIDer.Common.Views;

namespace RalnoVan.inSSIDer.View
{
    /// <summary>
    /// The Gtk# view manager: starts Gtk and builds the main window on Init.
    /// </summary>
    [Export(typeof(IViewManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ViewManager : IViewManager
    {
        private MainView _mainView;

        public IMainView MainView
        {
            get { return _mainView; }
        }

        public INetworkTableView NetworkTableView
        {
            get { return _mainView.MyNetworkTableView; }
        }

        public void Init()
        {
            Gtk.Application.Init();
            _mainView = new MainView();
        }
    }
}
