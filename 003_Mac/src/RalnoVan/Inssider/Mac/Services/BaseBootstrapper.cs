/*
 * Builds the composition container and the core services for the app. Run creates an empty
 * aggregate catalog, lets a subclass add catalogs, builds the container with the event aggregator,
 * access-point store and network connection service, and lets a subclass add exports. It then
 * composes itself to collect every module definition and registers each one's assembly with the
 * Objective-C runtime. Steps must run in that order, because the container needs the catalog and
 * Satisfy needs the container. Dispose announces shutdown to subscribers and then disposes the
 * container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using ObjCRuntime;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;

namespace RalnoVan.Inssider.Mac.Services
{
	public abstract partial class BaseBootstrapper : IDisposable
	{
		protected CompositionContainer _container;
		
		protected AggregateCatalog _aggregateCatalog;
		
		[ImportMany]
		IEnumerable<IModuleDefinition> _moduleDefinitions;
		
		/// <summary>
		/// Composing this instance creates every IModuleDefinition export, and their
		/// OnImportsSatisfied handlers run during Satisfy, before the assembly registration loop.
		/// </summary>
		public virtual void Run()
		{
			CreateAggregateCatalog();
			ConfigureAggregateCatalog();
			CreateContainer();
			ConfigureContainer();
			Satisfy(this);
			foreach (var moduleDefinition in _moduleDefinitions)
			{
				Runtime.RegisterAssembly(moduleDefinition.GetType().Assembly);
			}
		}
		
		protected virtual void ConfigureContainer()
		{
			ComposeKeys ();
			AttributedModelServices.ComposeExportedValue<IAppFeatureProvider> (_container, new BaseAppFeatureProvider ());
			// The signed-in user (the Plus program) is given to the parts that import it.
			if (ItsUser != null)
				AttributedModelServices.ComposeExportedValue (_container, ItsUser);
		}
		
		void CreateContainer()
		{
			// The event aggregator is composed with a UI dispatcher, so UI-thread subscriptions
			// are marshalled onto the main thread.
			_container = new CompositionContainer (_aggregateCatalog);
			var eventAggregator = new EventAggregator ();
			eventAggregator.RegisterDefaultDispatcher (new MonoMacUIDispatcher ());
			AttributedModelServices.ComposeExportedValue<IEventAggregator>(_container, eventAggregator);
			// IAppSettingsAccessor is resolved here, so it must come from a catalog added in
			// ConfigureAggregateCatalog. Exports added later in ConfigureContainer are not yet
			// available at this point.
			var apStore = new AccessPointStore(eventAggregator, _container.GetExportedValue<IAppSettingsAccessor> ());
			Satisfy (apStore);
			AttributedModelServices.ComposeExportedValue<IAccessPointStore>(_container, apStore);
			var networkConnectionService = new NetworkConnectionService (null);
			AttributedModelServices.ComposeExportedValue<INetworkConnectionService>(_container, networkConnectionService);
		}
		
		protected virtual void ConfigureAggregateCatalog()
		{

		}

		void CreateAggregateCatalog()
		{
			_aggregateCatalog = new AggregateCatalog ();
		}
		
		/// <summary>
		/// Subclass hook called at the start of ConfigureContainer. The base version adds nothing.
		/// </summary>
		protected virtual void ComposeKeys()
		{
			
		}
		
		public void Dispose()
		{
			// Nothing to release if Run never created the container.
			if (_container == null)
				return;

			// Publishes shutdown while the container is still alive, so subscribers can still
			// reach composed parts.
			_container.GetExportedValue<IEventAggregator>().GetEvent<ApplicationShuttingDownEvent>().Publish (System.EventArgs.Empty);
			_container.Dispose ();
		}

		/// <summary>
		/// Fills the imports of any object from the container. It needs the container, so it can
		/// only be called after Run's CreateContainer step.
		/// </summary>
		public void Satisfy (object part)
		{
			AttributedModelServices.ComposeParts (_container, part);
		}
	}
}
