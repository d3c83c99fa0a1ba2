// Stand-in for Microsoft.Practices.ServiceLocation 1.x (not served by any registry here): the locator interface.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Hands out instances from whatever container stands behind it.</summary>
    public interface IServiceLocator
    {
        object GetInstance(Type serviceType);

        /// <summary>The instance registered under <paramref name="key"/> (a contract name); a null key asks by type.</summary>
        object GetInstance(Type serviceType, string key);

        TService GetInstance<TService>();

        TService GetInstance<TService>(string key);
    }
}
