/*
 * Redraws a bottom network view whenever its view model reports new data. Each constructor creates
 * a UI dispatcher. Once the imports are filled, the controller subscribes to the view model's
 * update event. Each update is queued through the dispatcher to ReloadData, which hands the data
 * provider, group colours and groups to the view.
 */
using System;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Mac.Services;


namespace RalnoVan.NetworksPresenter.Mac.UI
{
	public class BottomNetworkViewController : NSViewController, IPartImportsSatisfiedNotification
	{
		private MonoMacUIDispatcher _dispatcher;
		#region Imports
		[Import]
		private GroupColorProvider _groupColorProvider;
		[Import]
		private BottomNetworkViewModel _bottomVm;
	
		#endregion

		public new BottomNetworkView View
		{
			get { return (BottomNetworkView)base.View; }
		}

		public BottomNetworkViewController(IntPtr handle) : base(handle)
		{
			InitDispatcher();
		}

		public BottomNetworkViewController(NSCoder coder) : base(coder)
		{
			InitDispatcher();
		}

		public BottomNetworkViewController(string name, NSBundle bundle) : base(name, bundle)
		{

			InitDispatcher();
		}

		private void InitDispatcher()
		{
			_dispatcher = new MonoMacUIDispatcher();
		}

		public void OnImportsSatisfied()
		{
			SetupEvents();
		}

		private void ViewModel_DataSourceUpdated(object sender, EventArgs e)
		{
			// BeginInvoke queues the reload on the dispatcher instead of running it inline, so the
			// code raising the update does not wait for the redraw.
			_dispatcher.BeginInvoke(new Action(ReloadData));
		}

		/// <summary>
		/// Virtual so that subclasses can change what is passed to their own view.
		/// </summary>
		protected virtual void ReloadData ()
		{
			View.SetGroupData (_bottomVm.ItsNetworkDataProvider, _groupColorProvider, _bottomVm.ItsNetworkGroups);
		}

		private void SetupEvents()
		{
			_bottomVm.DataSourceUpdatedEvent += ViewModel_DataSourceUpdated;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The handler is removed only for explicit disposal, and the view model is left
				// untouched during finalization.
				_bottomVm.DataSourceUpdatedEvent -= ViewModel_DataSourceUpdated;
			}
			base.Dispose(disposing);
		}
	}	
}
