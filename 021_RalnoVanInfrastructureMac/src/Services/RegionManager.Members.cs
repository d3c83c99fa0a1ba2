using System.Linq;
using AppKit;

namespace RalnoVan.Infrastructure.Mac.Services
{
    public partial class RegionManager
    {
        /// <summary>
        /// The shell's content view holds the region containers.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _mainView = _shell == null ? null : _shell.ContentView;
        }

        /// <summary>
        /// Adds the views to the region's container.
        /// </summary>
        public void SetupView(string regionName, params NSView[] views)
        {
            var region = FindRegion(regionName);
            foreach (var view in views.Where(v => v != null))
            {
                region.AddSubview(view);
            }
        }

        /// <summary>
        /// Puts the view (and the second view, if any) in place of what the region holds.
        /// </summary>
        public void SetupViewWithReplacement(string regionName, NSView view, NSView secondView = null, NSLayoutAttribute attribute = NSLayoutAttribute.NoAttribute)
        {
            var region = FindRegion(regionName);
            foreach (var old in region.Subviews)
            {
                old.RemoveFromSuperview();
            }
            SetupView(regionName, view, secondView);
        }

        /// <summary>
        /// The container whose identifier is the region name, under the shell's content view; a
        /// region the window does not hold yet gets a new container there.
        /// </summary>
        private NSView FindRegion(string regionName)
        {
            if (_mainView == null)
            {
                _mainView = _shell == null ? new NSView() : _shell.ContentView;
            }
            var region = Find(_mainView, regionName);
            if (region == null)
            {
                region = new NSView { Identifier = regionName };
                _mainView.AddSubview(region);
            }
            return region;
        }

        private static NSView Find(NSView view, string identifier)
        {
            if (view.Identifier == identifier)
            {
                return view;
            }
            return view.Subviews.Select(v => Find(v, identifier)).FirstOrDefault(v => v != null);
        }
    }
}
