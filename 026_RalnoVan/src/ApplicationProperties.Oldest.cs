using Ninject;
using RalnoVan.Diagnostics.IoC;

namespace RalnoVan
{
    /// <summary>
    /// The oldest views' trial flag (ApplicationProperties.IsTrial): the trial flag of the application
    /// properties the program's kernel gives, read from the licence as ItsTrialFlag reads it.
    /// </summary>
    public static class ApplicationPropertiesOldest
    {
        extension(ApplicationProperties)
        {
            public static bool IsTrial
            {
                get { return ((ApplicationProperties)DependencyInjection.Instance.ItsKernel.Get<Interface.IApplicationProperties>()).ItsTrialFlag; }
            }
        }
    }
}
