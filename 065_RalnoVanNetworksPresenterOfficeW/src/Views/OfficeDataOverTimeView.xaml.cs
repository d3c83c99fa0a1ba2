/*
 * Exported data-over-time view that acts as a report delegate with a fixed report name, a report
 * controls host and a Prism active-aware part. ControlSize wraps a dependency property registered
 * with a change callback. IsActive raises IsActiveChanged only when its value really changes.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Infrastructure;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism;
using RalnoVan.ReportBuilder;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class OfficeDataOverTimeView : IReportDelegate, IReportControlsHost, IActiveAware 
    {
        [SuppressMessage("Microsoft.Usage", "CC0002:DependencyPropertiesMustMatchClrProperties", Justification = "Can't use property path because of WPF issues.")]
        public static readonly DependencyProperty ControlSizeProperty = DotNet40BugFixHelper.DependencyProperty<OfficeDataOverTimeView, Size>("ControlSize", ControlSizeChangedCallback);
        public string ItsReportName
        {
            get { return "UtilizationDataOverTimeReport"; }
        }
        private bool _isActive;

        #region IReportDelegate & IActiveAware Implementation
        public event EventHandler IsActiveChanged;
        /// <summary>
        /// Reads and writes go through GetValue and SetValue, so bindings and the registered
        /// callback see every change.
        /// </summary>
        public Size ControlSize
        {
            get { return (Size)GetValue(ControlSizeProperty); }
            set { SetValue(ControlSizeProperty, value); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Setting the same value twice raises the event once; for example, setting true
                // and then true again gives a single event.
                if (_isActive != value)
                {
                    _isActive = value;
                    // Copying the handler to a local keeps the null check and the call on the same
                    // delegate, even if a subscriber detaches in between.
                    var handler = IsActiveChanged;
                    if (handler != null) { handler(this, new EventArgs()); }
                }
            }
        }
        #endregion
    }
}
