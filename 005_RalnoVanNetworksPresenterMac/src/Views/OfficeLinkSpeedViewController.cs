/*
 * Shows the connected link speed as text in a title/value pair of fields. The pair starts hidden
 * after the nib loads. From then on, every PropertyChanged raised by the imported link-speed view
 * model re-runs UpdateView. UpdateView sets visibility from the selected group type and the show
 * flag, and always rewrites the value text.
 */
using Foundation;
using System;
using AppKit;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Office.ViewModels;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using System.ComponentModel;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.WiFi.Enums;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Views
{
    [Export]
	[RegionViewController("ConnectedLinkSpeadRegion")]
	[Register("OfficeLinkSpeedViewController")]
    public class OfficeLinkSpeedViewController : NSViewController, IPartImportsSatisfiedNotification
    {
        #region Constructors

        public OfficeLinkSpeedViewController() : base("OfficeLinkSpeedView", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }
        #endregion

        #region Fields
        [Import]
        private OfficeGroupDetailsLinkSpeedViewModel _viewModel;
        #endregion

        #region UI methods
        public override void AwakeFromNib()
        {
            // Hidden until the view model reports a change.
            SetLinkSpeedVisibility(false);
        }
        #endregion

        #region PartImports method.
        public void OnImportsSatisfied()
        {
            // Any property name triggers a full refresh; the subscription waits until MEF has
            // injected _viewModel.
            _viewModel.PropertyChanged += LinkSpeedPropertiesChanged;
        }
        #endregion

        #region View update methods
        private void UpdateView()
        {
            // Office groups hide the speed even when ItsShowLinkSpeedFlag is true; other group
            // types follow the flag.
            if (_viewModel.ItsSelectedGroupType == GroupType.Office)
            {
                SetLinkSpeedVisibility(false);
            }
            else
            {
                SetLinkSpeedVisibility(_viewModel.ItsShowLinkSpeedFlag);
            }
            // Set whether or not the fields are visible; for example, a speed of 144 gives "144
            // Mbps".
            _connectedRateTextfield.StringValue = String.Format("{0} Mbps", _viewModel.ItsLinkSpeed);
        }

        /// <summary>
        /// Title and value are always hidden or shown together.
        /// </summary>
        public void SetLinkSpeedVisibility(bool visible)
        {
            _connectedRateTextfield.Hidden = !visible;
			_connectedRateTitle.Hidden = !visible;
        }
        #endregion

        #region Outlets
        [Outlet]
        private NSTextField _connectedRateTextfield { get; set; }

        [Outlet]
        private NSTextField _connectedRateTitle { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_connectedRateTitle != null)
            {
                _connectedRateTitle.Dispose();
                _connectedRateTitle = null;
            }

            if (_connectedRateTextfield != null)
            {
                _connectedRateTextfield.Dispose();
                _connectedRateTextfield = null;
            }
        }
        #endregion

        #region Property Events
        private void LinkSpeedPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateView();
        }
        #endregion
    }
}
