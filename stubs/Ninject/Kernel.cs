// Stand-in for Ninject (not served by any registry here): the kernel, which resolves by constructor and [Inject] property injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Planning.Targets;
using Ninject.Syntax;

namespace Ninject
{
    /// <summary>Holds bindings and resolves services from them.</summary>
    public interface IKernel : IBindingRoot, IResolutionRoot
    {
        void Load(IEnumerable<INinjectModule> modules);
    }

    /// <summary>What a ToMethod factory is handed.</summary>
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    /// <summary>Thrown when a service cannot be resolved.</summary>
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }

    /// <summary>The Get methods callers resolve with.</summary>
    public static class ResolutionExtensions
    {
        public static T Get<T>(this IResolutionRoot root, params IParameter[] parameters)
        {
            return (T)root.Resolve(typeof(T), null, parameters);
        }

        public static T Get<T>(this IResolutionRoot root, string name, params IParameter[] parameters)
        {
            return (T)root.Resolve(typeof(T), name, parameters);
        }

        /// <summary>One instance from each binding of <typeparamref name="T"/>.</summary>
        public static IEnumerable<T> GetAll<T>(this IResolutionRoot root)
        {
            return ((StandardKernel)root).ResolveAll(typeof(T)).Cast<T>();
        }
    }

    /// <summary>
    /// A kernel. A request without a name matches every binding of the service, one with a name only the
    /// bindings of that name; exactly one must match. A concrete class with no binding is bound to itself
    /// (transient) on its first request without a name. A class is built with its [Inject] constructor, or
    /// else the public constructor with the most parameters that can all be resolved; then its [Inject]
    /// properties are set. [Named] on a parameter or property asks for the binding of that name. The
    /// kernel itself is bound as IKernel.
    /// </summary>
    public class StandardKernel : IKernel
    {
        private static readonly IParameter[] NoParameters = new IParameter[0];
        private readonly object _sync = new object();
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly List<Binding> _activating = new List<Binding>();

        /// <summary>A kernel hands itself out to classes that take IKernel (026 DataModelProvider, SweepDeviceComponentsStore).</summary>
        public StandardKernel()
        {
            Bind<IKernel>().ToConstant<IKernel>(this);
        }

        public void Load(IEnumerable<INinjectModule> modules)
        {
            foreach (INinjectModule module in modules)
            {
                module.OnLoad(this);
            }
        }

        public IBindingToSyntax<T> Bind<T>()
        {
            Binding binding = new Binding(typeof(T));
            lock (_sync)
            {
                _bindings.Add(binding);
            }

            return new BindingBuilder<T>(binding);
        }

        public object Resolve(Type service, string name, IParameter[] parameters)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            lock (_sync)
            {
                return Activate(FindBinding(service, name), parameters ?? NoParameters);
            }
        }

        /// <summary>Activates every binding of <paramref name="service"/>, named or not.</summary>
        public List<object> ResolveAll(Type service)
        {
            lock (_sync)
            {
                return _bindings.Where(b => Matches(b, service, null)).ToList().Select(b => Activate(b, NoParameters)).ToList();
            }
        }

        private Binding FindBinding(Type service, string name)
        {
            List<Binding> matches = _bindings.Where(b => Matches(b, service, name)).ToList();
            if (matches.Count == 1)
            {
                return matches[0];
            }

            string what = service.FullName + (name == null ? "" : " named '" + name + "'");
            if (matches.Count > 1)
            {
                throw new ActivationException(matches.Count + " bindings match " + what + "; ask for one by name.");
            }

            if (name == null && IsSelfBindable(service))
            {
                Binding self = new Binding(service) { Implementation = service };
                _bindings.Add(self);
                return self;
            }

            throw new ActivationException("No binding matches " + what + ", and it is not a concrete class that can be bound to itself.");
        }

        private bool CanResolve(Target target, IParameter[] parameters)
        {
            return parameters.Any(p => p.Name == target.Name)
                || _bindings.Any(b => Matches(b, target.Type, target.BindingName))
                || (target.BindingName == null && IsSelfBindable(target.Type));
        }

        private static bool Matches(Binding binding, Type service, string name)
        {
            return binding.Service == service && (name == null || binding.Name == name);
        }

        private static bool IsSelfBindable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsArray && type != typeof(string) && !type.ContainsGenericParameters;
        }

        private object Activate(Binding binding, IParameter[] parameters)
        {
            if (binding.Singleton && binding.HasInstance)
            {
                return binding.Instance;
            }

            if (_activating.Contains(binding))
            {
                string chain = string.Join(" -> ", _activating.Concat(new[] { binding }).Select(b => b.Service.Name));
                throw new ActivationException("Cyclical dependency: " + chain + ".");
            }

            object instance;
            _activating.Add(binding);
            try
            {
                if (binding.Method != null)
                {
                    instance = binding.Method(new Context(this));
                }
                else if (binding.Implementation != null)
                {
                    instance = Construct(binding.Implementation, parameters);
                }
                else
                {
                    throw new ActivationException("The binding of " + binding.Service.FullName + " says nothing to hand out (To, ToSelf, ToMethod or ToConstant).");
                }

                if (binding.Singleton)
                {
                    binding.Instance = instance;
                    binding.HasInstance = true;
                }
            }
            finally
            {
                _activating.RemoveAt(_activating.Count - 1);
            }

            // After the singleton is remembered and its binding has left the activation chain, so
            // Initialize may resolve classes that take this instance.
            (instance as IInitializable)?.Initialize();
            return instance;
        }

        private object Construct(Type type, IParameter[] parameters)
        {
            ConstructorInfo[] constructors = type.GetConstructors();
            if (constructors.Length == 0)
            {
                throw new ActivationException(type.FullName + " has no public constructor.");
            }

            ConstructorInfo[] widestFirst = constructors.OrderByDescending(c => c.GetParameters().Length).ToArray();
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                ?? widestFirst.FirstOrDefault(c => c.GetParameters().All(p => CanResolve(new Target(p), parameters)))
                ?? widestFirst[0];

            object[] arguments = constructor.GetParameters().Select(p => ResolveTarget(new Target(p), parameters)).ToArray();
            object instance = Invoke(() => constructor.Invoke(arguments));

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (Attribute.IsDefined(property, typeof(InjectAttribute), true) && property.GetSetMethod() != null)
                {
                    object value = ResolveTarget(new Target(property), NoParameters);
                    Invoke(() => { property.SetValue(instance, value); return null; });
                }
            }

            return instance;
        }

        private object ResolveTarget(Target target, IParameter[] parameters)
        {
            IParameter given = parameters.FirstOrDefault(p => p.Name == target.Name);
            if (given != null)
            {
                return given.GetValue(new Context(this), target);
            }

            return Activate(FindBinding(target.Type, target.BindingName), NoParameters);
        }

        /// <summary>Lets an exception thrown by a constructor or setter through as it was thrown.</summary>
        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private sealed class Binding
        {
            public Binding(Type service)
            {
                Service = service;
            }

            public Type Service { get; }

            public string Name { get; set; }

            public Type Implementation { get; set; }

            public Func<IContext, object> Method { get; set; }

            public bool Singleton { get; set; }

            public bool HasInstance { get; set; }

            public object Instance { get; set; }
        }

        private sealed class BindingBuilder<T> : IBindingToSyntax<T>, IBindingInNamedSyntax<T>
        {
            private readonly Binding _binding;

            public BindingBuilder(Binding binding)
            {
                _binding = binding;
            }

            public IBindingInNamedSyntax<T> ToSelf()
            {
                _binding.Implementation = typeof(T);
                return this;
            }

            public IBindingInNamedSyntax<T> To<TImplementation>() where TImplementation : T
            {
                _binding.Implementation = typeof(TImplementation);
                return this;
            }

            public IBindingInNamedSyntax<T> ToMethod(Func<IContext, T> method)
            {
                _binding.Method = context => method(context);
                return this;
            }

            public IBindingInNamedSyntax<T> ToConstant<TImplementation>(TImplementation value) where TImplementation : T
            {
                _binding.Method = context => value;
                return this;
            }

            public IBindingInNamedSyntax<T> InSingletonScope()
            {
                _binding.Singleton = true;
                return this;
            }

            public IBindingInNamedSyntax<T> Named(string name)
            {
                _binding.Name = name;
                return this;
            }
        }

        private sealed class Context : IContext
        {
            public Context(IKernel kernel)
            {
                Kernel = kernel;
            }

            public IKernel Kernel { get; }
        }

        private sealed class Target : ITarget
        {
            public Target(ParameterInfo parameter)
                : this(parameter.Name, parameter.ParameterType, parameter.GetCustomAttribute<NamedAttribute>(true))
            {
            }

            public Target(PropertyInfo property)
                : this(property.Name, property.PropertyType, property.GetCustomAttribute<NamedAttribute>(true))
            {
            }

            private Target(string name, Type type, NamedAttribute named)
            {
                Name = name;
                Type = type;
                BindingName = named?.Name;
            }

            public string Name { get; }

            public Type Type { get; }

            public string BindingName { get; }
        }
    }
}
