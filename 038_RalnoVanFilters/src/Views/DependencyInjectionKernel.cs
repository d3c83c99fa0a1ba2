using Ninject;
using RalnoVan.Diagnostics.IoC;

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// The name FilterTab and CheckBoxListPopup reach the program's one Ninject kernel by (the one
    /// DependencyInjection holds, as KernelContainer).
    /// </summary>
    public static class DependencyInjectionKernel
    {
        public static IKernel Components
        {
            get { return DependencyInjection.Instance.ItsKernel; }
        }
    }
}
