using System.Reflection;
using AppKit;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	public class SegmentedControlBinder : BinderBase
	{
		private readonly NSSegmentedControl _segmentedControl;
        private bool _enableUIThread;
        /// <summary>
        /// Not readonly, so the bound property can be replaced after construction.
        /// </summary>
        private PropertyInfo _propertyInfo;
	}
}
