// Stand-in for Microsoft.Practices.ServiceLocation 1.x (not served by any registry here): the static access point.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Returns the locator in use.</summary>
    public delegate IServiceLocator ServiceLocatorProvider();

    /// <summary>Gives the whole program the locator that its start set.</summary>
    public static class ServiceLocator
    {
        private static ServiceLocatorProvider currentProvider;

        /// <summary>The locator the provider gives now; throws while no provider is set.</summary>
        public static IServiceLocator Current
        {
            get
            {
                if (currentProvider == null)
                    throw new InvalidOperationException("No service locator provider has been set.");
                return currentProvider();
            }
        }

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            currentProvider = newProvider;
        }
    }
}
