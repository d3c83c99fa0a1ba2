using Ninject;

namespace RalnoVan.Diagnostics.IoC
{
    /// <summary>
    /// Gives classes that are not built by the container access to the application kernel.
    /// </summary>
    public sealed class DependencyInjection
    {
        private static readonly DependencyInjection TheInstance = new DependencyInjection();

        private DependencyInjection()
        {
        }

        public static DependencyInjection Instance { get { return TheInstance; } }

        public IKernel ItsKernel { get { return NinjectKernelFactory.Instance.Kernel; } }
    }
}
