// Stand-in for Ninject (not served by any registry here): parameters handed to a resolve.
using Ninject.Planning.Targets;

namespace Ninject.Parameters
{
    /// <summary>A value for the constructor parameter called <see cref="Name"/>, given at the resolve.</summary>
    public interface IParameter
    {
        string Name { get; }

        object GetValue(IContext context, ITarget target);
    }
}
