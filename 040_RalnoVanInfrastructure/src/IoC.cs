using RalnoVan.Diagnostics;

namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// The application's kernel for classes that the container does not build.
    /// </summary>
    public static class IoC
    {
        public static NinjectKernelFactory Get
        {
            get { return NinjectKernelFactory.Instance; }
        }
    }
}
