using Ninject;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// Owns the one Ninject kernel of the application; DependencyInjection hands out the same one.
    /// </summary>
    public sealed class NinjectKernelFactory
    {
        private static readonly NinjectKernelFactory TheInstance = new NinjectKernelFactory();
        private readonly IKernel _kernel = new StandardKernel();

        private NinjectKernelFactory()
        {
        }

        public static NinjectKernelFactory Instance { get { return TheInstance; } }

        public IKernel Kernel { get { return _kernel; } }
    }
}
