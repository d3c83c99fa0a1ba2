// Stand-in for Prism 4's MEF extensions (not served by any registry here): the service locator over a MEF container.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>Answers GetInstance from the container: by the type's contract, or by a contract name (key).</summary>
    public sealed class MefServiceLocatorAdapter : IServiceLocator
    {
        private readonly CompositionContainer container;

        public MefServiceLocatorAdapter(CompositionContainer container)
        {
            this.container = container;
        }

        public object GetInstance(Type serviceType)
        {
            return GetInstance(serviceType, null);
        }

        public object GetInstance(Type serviceType, string key)
        {
            string contractName = key ?? AttributedModelServices.GetContractName(serviceType);
            var exports = container.GetExports(serviceType, null, contractName).ToList();
            if (exports.Count == 0)
                throw new InvalidOperationException("Nothing is exported as '" + contractName + "'.");
            if (exports.Count > 1)
                throw new InvalidOperationException("More than one part is exported as '" + contractName + "'.");
            return exports[0].Value;
        }

        public TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService), null);
        }

        public TService GetInstance<TService>(string key)
        {
            return (TService)GetInstance(typeof(TService), key);
        }
    }
}
