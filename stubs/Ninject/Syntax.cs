// Stand-in for Ninject (not served by any registry here): binding and resolution roots and the fluent binding syntax.
using System;
using Ninject.Parameters;

namespace Ninject.Syntax
{
    /// <summary>Something bindings can be added to: the kernel, or a module loaded into one.</summary>
    public interface IBindingRoot
    {
        IBindingToSyntax<T> Bind<T>();
    }

    /// <summary>Something services can be resolved from. Callers use the Get extension methods.</summary>
    public interface IResolutionRoot
    {
        /// <summary>Resolves one instance of <paramref name="service"/>; <paramref name="name"/> may be null.</summary>
        object Resolve(Type service, string name, IParameter[] parameters);
    }

    /// <summary>Says what a new binding hands out.</summary>
    public interface IBindingToSyntax<T>
    {
        IBindingInNamedSyntax<T> ToSelf();

        IBindingInNamedSyntax<T> To<TImplementation>() where TImplementation : T;

        IBindingInNamedSyntax<T> ToMethod(Func<IContext, T> method);

        IBindingInNamedSyntax<T> ToConstant<TImplementation>(TImplementation value) where TImplementation : T;
    }

    /// <summary>Sets the scope and the name of a binding.</summary>
    public interface IBindingInNamedSyntax<T>
    {
        IBindingInNamedSyntax<T> InSingletonScope();

        IBindingInNamedSyntax<T> Named(string name);
    }
}
