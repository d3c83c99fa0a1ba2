/*
 * Connects a UtilizationViewModel to its UtilizationView: once MEF has filled the imports, the
 * controller listens for the model's data-source-updated event and, through a UI dispatcher,
 * passes the model's time span, channel, utilization points and the imported color factory to the
 * view. Dispose detaches the handler when disposing is true.
 */
using System;
using Foundation;
using AppKit;
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Mac.ViewModels;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Services;

namespace RalnoVan.NetworksPresenter.Office.Mac.Views
{
	[Register("UtilizationViewController")]
	[System.ComponentModel.Composition.Export]
	public partial class UtilizationViewController : NSViewController, IPartImportsSatisfiedNotification
	{
		private MonoMacUIDispatcher itsDispatcher;
		[Import]
		private UtilizationViewModel itsViewModel;
		[Import]
		private InssiderColorFactory itsColorFactory;

		public UtilizationViewModel ItsViewModel
		{
			get { return this.itsViewModel; }
		}

		public new UtilizationView View
		{
			// Casts the inherited view, so the loaded nib's root view must be a UtilizationView.
			get { return (UtilizationView)base.View; }
		}

		#region Constructors
		
		public UtilizationViewController (IntPtr handle) : base (handle)
		{
			Initialize();
		}
		
		[Foundation.Export("initWithCoder:")]
		public UtilizationViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		public UtilizationViewController () : base ("UtilizationView", NSBundle.MainBundle)
		{
			Initialize();
		}
		
		void Initialize ()
		{
			itsDispatcher = new MonoMacUIDispatcher();
		}
		
		#endregion

		public void OnImportsSatisfied()
		{
			SubscribeToEvents();
		}

		private void OnDataSourceUpdated(object sender, EventArgs e)
		{
			// Queued with BeginInvoke, so the view update runs later through the dispatcher
			// instead of inline on the raising thread.
			itsDispatcher.BeginInvoke(new Action(ReloadData));
		}

		protected virtual void ReloadData()
		{
			View.SetData(ItsViewModel.ItsTimeSpan, ItsViewModel.ItsChannel, ItsViewModel.ItsUtilizationData, itsColorFactory);
		}

		private void SubscribeToEvents()
		{
			ItsViewModel.DataSourceUpdatedEvent += OnDataSourceUpdated;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				ItsViewModel.DataSourceUpdatedEvent -= OnDataSourceUpdated;
			}
			base.Dispose(disposing);
		}
	}
}
