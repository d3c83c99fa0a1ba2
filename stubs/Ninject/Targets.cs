// Stand-in for Ninject (not served by any registry here): the injection point a value is resolved for.
using System;

namespace Ninject.Planning.Targets
{
    /// <summary>A constructor parameter or an [Inject] property that the kernel fills.</summary>
    public interface ITarget
    {
        /// <summary>The parameter's or property's name.</summary>
        string Name { get; }

        Type Type { get; }

        /// <summary>The binding name asked for with [Named], or null.</summary>
        string BindingName { get; }
    }
}
