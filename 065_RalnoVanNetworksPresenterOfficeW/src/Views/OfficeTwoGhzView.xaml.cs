/*
 * Exported, disposable view that acts as a report delegate and a report controls host. ControlSize
 * wraps a dependency property registered with ControlSizeChangedCallback, so every size change
 * passes through that callback.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Inssider.Enums;


namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class OfficeTwoGhzView : IDisposable, IReportDelegate, IReportControlsHost
    {
        /// <summary>
        /// WPF runs the callback whenever the value changes, whether through a binding or through
        /// the setter below.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CC0002:DependencyPropertiesMustMatchClrProperties", Justification = "Can't use property path because of WPF issues.")]
        public static readonly DependencyProperty ItsControlSizeProperty = DotNet40BugFixHelper.DependencyProperty<OfficeTwoGhzView, Size>("ControlSize", ControlSizeChangedCallback);
        public string ItsReportName
        {
            get { return "UtilizationTwoGhzReport"; }
        }
        public Size ControlSize
        {
            get { return (Size)GetValue(ItsControlSizeProperty); }
            set { SetValue(ItsControlSizeProperty, value); }
        }
    }
}
