// Stand-in for Prism 4 (not served by any registry here): objects told when a region activates them.
using System;

namespace Microsoft.Practices.Prism
{
    /// <summary>A view that a region marks active or inactive.</summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
