using Ninject;
using RalnoVan.Diagnostics;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// The property dialogs' ways to the program's one Ninject kernel (the one NinjectKernelFactory owns).
    /// </summary>
    internal static class Kernel
    {
        internal static IKernel Instance => NinjectKernelFactory.Instance.Kernel;
    }

    internal static class NinjectRootInjector
    {
        internal static T Resolve<T>() => NinjectKernelFactory.Instance.Kernel.Get<T>();
    }
}
