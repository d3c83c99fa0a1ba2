// The helpers the Gtk# designer (Stetic) generates into every project that uses its widgets: the
// views' Build methods call them.
namespace Stetic
{
    internal static class Gui
    {
        /// <summary>
        /// Called before a designed widget is built; the designed widgets here need no shared
        /// icons or styles set up first.
        /// </summary>
        internal static void Initialize(Gtk.Widget widget)
        {
        }
    }

    /// <summary>
    /// Makes a designed Bin size and place its one child, which Gtk.Bin leaves to subclasses.
    /// </summary>
    internal class BinContainer
    {
        private Gtk.Widget _child;
        private Gtk.UIManager _uiManager;

        public static BinContainer Attach(Gtk.Bin bin)
        {
            var container = new BinContainer();
            bin.SizeRequested += container.OnSizeRequested;
            bin.SizeAllocated += container.OnSizeAllocated;
            bin.Added += container.OnAdded;
            return container;
        }

        private void OnSizeRequested(object sender, Gtk.SizeRequestedArgs args)
        {
            if (_child != null)
                args.Requisition = _child.SizeRequest();
        }

        private void OnSizeAllocated(object sender, Gtk.SizeAllocatedArgs args)
        {
            if (_child != null)
                _child.Allocation = args.Allocation;
        }

        private void OnAdded(object sender, Gtk.AddedArgs args)
        {
            _child = args.Widget;
        }

        public void SetUiManager(Gtk.UIManager uiManager)
        {
            _uiManager = uiManager;
        }
    }
}
