// Stand-in for Ninject (not served by any registry here): the [Inject] and [Named] attributes.
using System;

namespace Ninject
{
    /// <summary>Marks the constructor the kernel must use, or a property the kernel sets after construction.</summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class InjectAttribute : Attribute
    {
    }

    /// <summary>Asks for the binding registered under this name for a parameter or [Inject] property.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class NamedAttribute : Attribute
    {
        public NamedAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
