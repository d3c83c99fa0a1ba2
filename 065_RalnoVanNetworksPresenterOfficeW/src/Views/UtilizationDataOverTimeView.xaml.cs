/*
 * Exported utilization-over-time view that acts as a report delegate, a report controls host and a
 * Prism active-aware part. MEF sets its view model through a setter that makes it the DataContext.
 * ControlSize wraps a dependency property registered with a change callback. IsActive raises
 * IsActiveChanged only on a real change.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using RalnoVan.Infrastructure;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism;
using RalnoVan.ReportBuilder;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class UtilizationDataOverTimeView : IReportDelegate, IReportControlsHost, IActiveAware 
    {
        [SuppressMessage("Microsoft.Usage", "CC0002:DependencyPropertiesMustMatchClrProperties", Justification = "Can't use property path because of WPF issues.")]
        public static readonly DependencyProperty ControlSizeProperty = DotNet40BugFixHelper.DependencyProperty<UtilizationDataOverTimeView, Size>("ControlSize", ControlSizeChangedCallback);

        [Import]
        public UtilizationDataOverTimeViewModel ItsViewModel { set { DataContext = value; } }
        public string ItsReportName
        {
            get { return "UtilizationDataOverTimeReport"; }
        }
        private bool _isActive;

        #region IReportDelegate & IActiveAware Implementation
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// GetValue and SetValue make bindings and the registered callback see each change.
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
                // Comparing first means that repeating the same value raises nothing: false, true,
                // true gives one event.
                if (_isActive != value)
                {
                    _isActive = value;
                    // A local copy of the handler keeps the null check and the invocation on the
                    // same delegate.
                    var handler = IsActiveChanged;
                    if (handler != null) { handler(this, new EventArgs()); }
                }
            }
        }
        #endregion
    }
}
