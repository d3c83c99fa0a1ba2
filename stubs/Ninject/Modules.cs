// Stand-in for Ninject (not served by any registry here): modules, which group bindings and add them to a kernel.
using System;
using Ninject.Syntax;

namespace Ninject.Modules
{
    /// <summary>A set of bindings that a kernel loads.</summary>
    public interface INinjectModule
    {
        /// <summary>The kernel the module was loaded into, or null before it is loaded.</summary>
        IKernel Kernel { get; }

        /// <summary>Called by the kernel: remembers it and adds the module's bindings to it.</summary>
        void OnLoad(IKernel kernel);
    }

    /// <summary>Base of a module: <see cref="Load"/> declares its bindings with <see cref="Bind{T}"/>.</summary>
    public abstract class NinjectModule : INinjectModule, IBindingRoot
    {
        public IKernel Kernel { get; private set; }

        /// <summary>Declares the module's bindings.</summary>
        public abstract void Load();

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel ?? throw new ArgumentNullException(nameof(kernel));
            Load();
        }

        /// <summary>Adds a binding to the kernel the module is loaded into (also after Load has run).</summary>
        public IBindingToSyntax<T> Bind<T>()
        {
            if (Kernel == null)
            {
                throw new InvalidOperationException(GetType().Name + " is not loaded into a kernel, so it cannot bind " + typeof(T).FullName + ".");
            }

            return Kernel.Bind<T>();
        }
    }
}
