using Ninject;
using RalnoVan.Diagnostics.IoC;

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// The filter views' way to the program's one Ninject kernel (the one DependencyInjection holds).
    /// </summary>
    public sealed class KernelContainer
    {
        public static readonly KernelContainer Instance = new KernelContainer();

        private KernelContainer()
        {
        }

        public IKernel Kernel
        {
            get { return DependencyInjection.Instance.ItsKernel; }
        }
    }
}
