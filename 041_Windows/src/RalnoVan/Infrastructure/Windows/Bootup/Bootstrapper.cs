/*
 * Starts a Prism MEF-based WPF application. It builds the composition catalog from an optional
 * caller-supplied catalog plus this assembly, and loads the module list from XAML in the Modules
 * assembly. It creates the shell from an ICustomShell export, or from Shell when none is found.
 * Prism calls ConfigureContainer before CreateShell and InitializeShell, so the settings and event
 * aggregator fetched in BootDependencies are ready when the window is placed and the visibility
 * and shutdown subscriptions are made. On application exit the container is disposed and the hooks
 * are removed.
 */
using RalnoVan.Infrastructure.Windows.UI;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Events;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
	[CLSCompliant(false)]
	public class Bootstrapper : MefBootstrapper
	{
		private const string ModulesAssemblyName = "Modules";
		private ApplicationInformationBase _applicationInformationBase;
		/// <summary>
		/// Null when the parameterless constructor is used; ConfigureAggregateCatalog then adds
		/// only this assembly.
		/// </summary>
		private readonly AggregateCatalog _passInCatalog;
		private SubscriptionToken _applicationShutdownRequestEventToken;
		private SubscriptionToken _applicationMainWindowVisibilityEventToken;
		/// <summary>
		/// Recorded by RestoreShell; when true, InitializeShell leaves the window unshown.
		/// </summary>
		private bool _isTopmost;

		protected IEventAggregator ItsEventAggregator { get; private set; }

		public Bootstrapper() { }

		public Bootstrapper(AggregateCatalog extraCatalogsToAdd)
		{
			this._passInCatalog = extraCatalogsToAdd;
		}

		protected override void ConfigureAggregateCatalog()
		{
			if (_passInCatalog != null) this.AggregateCatalog.Catalogs.Add(_passInCatalog);
			this.AggregateCatalog.AddAssemblyOnce(typeof(Bootstrapper).Assembly);
		}

		protected override void ConfigureContainer()
		{
			base.ConfigureContainer();
			// Must follow base.ConfigureContainer, because the container only exists after it; the
			// fields it fills are read by RestoreShell, InitializeShell and the event handlers.
			BootDependencies();
		}

		protected override IModuleCatalog CreateModuleCatalog()
		{
			// Resolves to "/Modules;component/ModuleCatalog.xaml", a resource path into the
			// assembly named Modules.
			return ModuleCatalog.CreateFromXaml(new Uri("/" + ModulesAssemblyName + ";component/ModuleCatalog.xaml", UriKind.Relative));
		}

		protected override DependencyObject CreateShell()
		{
			// Runs after ConfigureContainer, so ItsEventAggregator is already set if the exception
			// handler fires during shell construction.
			HookEvents();

			// The "as" cast gives null both when nothing exports ICustomShell and when the export
			// is not a Window, and either case falls back to Shell.
			Window mShell = Container.GetExportedValueOrDefault<ICustomShell>() as Window;

			if (mShell != null)
				return mShell;

			return base.Container.GetExportedValue<Shell>();
		}

		protected virtual void RestoreShell() 
		{ 
			Window mShell = (Window)this.Shell;

			// The chained assignment applies the setting to the window and also keeps it for the
			// show decision in InitializeShell.
			mShell.Topmost = _isTopmost = _applicationInformationBase.ShellTopmost;
			mShell.Left = _applicationInformationBase.ShellLeft;
			mShell.Top = _applicationInformationBase.ShellTop;
			mShell.Width = _applicationInformationBase.ShellWidth;
			mShell.Height = _applicationInformationBase.ShellHeight;
            
			mShell.WindowState = (_applicationInformationBase.ShellStartMaximized) ? WindowState.Maximized : WindowState.Normal;
			mShell.ResizeMode = (_applicationInformationBase.ShellResizeMode) ? ResizeMode.CanResize : ResizeMode.NoResize;
		}

		protected virtual void HookEvents() { Application.Current.DispatcherUnhandledException += Application_DispatcherUnhandledExceptionEventHandler; Application.Current.Exit += Application_ExitEventHandler; }

		protected virtual void UnHookEvents()
		{
			Application.Current.DispatcherUnhandledException -= Application_DispatcherUnhandledExceptionEventHandler;
			// Uses the tokens stored by InitializeShell.
			this.ItsEventAggregator.GetEvent<ApplicationMainWindowVisibilityEvent>().Unsubscribe(_applicationMainWindowVisibilityEventToken);
			this.ItsEventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Unsubscribe(_applicationShutdownRequestEventToken);
			Application.Current.Exit -= Application_ExitEventHandler;
		}

		protected override void InitializeShell()
		{
			Application.Current.MainWindow = (Window)this.Shell;

			RestoreShell();

			_applicationMainWindowVisibilityEventToken = (this.ItsEventAggregator.GetEvent<ApplicationMainWindowVisibilityEvent>().Subscribe(Application_MainWindowVisibilityEventHandler));
			// ThreadOption.UIThread delivers the request on the dispatcher thread, where
			// Application.Current.Shutdown must be called.
			_applicationShutdownRequestEventToken = (this.ItsEventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Subscribe(Application_ShutdownRequestEventHandler, ThreadOption.UIThread));

			// A topmost shell is not shown here; it appears only when a visibility event with true
			// is published.
			if (!_isTopmost)
				Application.Current.MainWindow.Show();
		}

		protected virtual void Application_MainWindowVisibilityEventHandler(bool show)
		{
			if (show)
				Application.Current.MainWindow.Show();
			else
				Application.Current.MainWindow.Hide();
		}

		protected virtual void Application_ShutdownRequestEventHandler(EventArgs eventArgs) { Application.Current.Shutdown(); }

		protected virtual void Application_DispatcherUnhandledExceptionEventHandler(object sender, DispatcherUnhandledExceptionEventArgs dispatch)
		{
			// Exact type comparison, so subclasses of OutOfMemoryException are not published.
			// Handled is never set, so the exception keeps its default unhandled outcome.
			if (dispatch.Exception.GetType().Equals(typeof(OutOfMemoryException)))
				this.ItsEventAggregator.GetEvent<SystemOutOfMemoryEvent>().Publish(dispatch.Exception);
		}

		protected virtual void Application_ExitEventHandler(object sender, ExitEventArgs e)
		{
			Application.Current.MainWindow = ((Window)this.Shell);

			// UnHookEvents still works after disposal because the aggregator reference was fetched
			// earlier and is held in ItsEventAggregator.
			this.Container.Dispose();
			UnHookEvents();
		}

		protected virtual void BootDependencies()
		{
		    _applicationInformationBase = this.Container.GetExportedValue<ApplicationInformationBase>();
		    this.ItsEventAggregator = this.Container.GetExportedValue<IEventAggregator>();
		}
	
	}

}
