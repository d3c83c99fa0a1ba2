using Microsoft.Practices.ServiceLocation;

namespace RalnoVan.LicenseModule.Common
{
    /// <summary>
    /// Hands out the application's services through the service locator the program sets up.
    /// </summary>
    public static class AppFactory
    {
        public static T GetService<T>()
        {
            return ServiceLocator.Current.GetInstance<T>();
        }
    }
}
