/*
 * Controller that redraws a UtilizationView whenever the imported UtilizationViewModel reports new
 * data. The update event is forwarded to a UI dispatcher created in Initialize. ReloadData then
 * hands the model's time span, channel and utilization points, plus the imported color factory, to
 * the view.
 */
using Foundation;
using System;
using AppKit;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.NetworksPresenter.Mac.Views;
using RalnoVan.Inssider.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
	[Export]
    public class UtilizationViewController : NSViewController, IPartImportsSatisfiedNotification
    {
		private MonoMacUIDispatcher _uiDispatcher;

		[Import]
		private UtilizationViewModel _viewModel;

		[Import]
		private InssiderColorFactory _colorFactory;

		public UtilizationViewModel ItsViewModel
		{
			get
			{
				return _viewModel;
			}
		}

		public new UtilizationView View
		{
			get
			{
                // This cast throws InvalidCastException if the loaded view is not a
                // UtilizationView.
                return (UtilizationView)base.View;
			}
		}

		#region Constructors

		// Called when created from unmanaged code
		public UtilizationViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Foundation.Export("initWithCoder:")]
		public UtilizationViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public UtilizationViewController() : base("UtilizationView", NSBundle.MainBundle)
		{
			Initialize();
		}

        void Initialize()
        {
			// Every constructor runs this, so the dispatcher exists before OnImportsSatisfied can
			// attach the handler that uses it.
			_uiDispatcher = new MonoMacUIDispatcher();
        }
        #endregion

        #region PartImports method.
        public void OnImportsSatisfied()
        {
			ItsViewModel.DataSourceUpdatedEvent += _dataSourceUpdated;
		}
		#endregion

		private void _dataSourceUpdated(object e, EventArgs args)
		{
			// Queues ReloadData on the dispatcher rather than calling it here, so the view is
			// updated from the dispatcher's context.
			_uiDispatcher.BeginInvoke(new Action(ReloadData));
		}

		protected virtual void ReloadData()
		{
			View.SetData(ItsViewModel.ItsTimeSpan, ItsViewModel.ItsChannel, ItsViewModel.ItsUtilizationData, _colorFactory);
		}

		#region Disposal methods
		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ItsViewModel.DataSourceUpdatedEvent -= _dataSourceUpdated;
            }

            base.Dispose(disposing);
        }
        #endregion

    }
}
