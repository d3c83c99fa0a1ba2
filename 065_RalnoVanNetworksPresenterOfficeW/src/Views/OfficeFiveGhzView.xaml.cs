/*
 * Exported, disposable view that acts as a report delegate and a report controls host. ControlSize
 * wraps a dependency property registered under that name without a change callback, so size
 * changes reach only bindings, unlike the two-gigahertz view, which registers a callback.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Views;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class OfficeFiveGhzView : IDisposable, IReportDelegate, IReportControlsHost
    {
        [SuppressMessage("Microsoft.Usage", "CC0002:DependencyPropertiesMustMatchClrProperties", Justification = "Can't use property path because of WPF issues.")]
        public static readonly DependencyProperty ItsControlSizeProperty = DotNet40BugFixHelper.DependencyProperty<OfficeFiveGhzView, Size>("ControlSize");
        public string ItsReportName
        {
            get { return "UtilizationFiveGhzReport"; }
        }
        /// <summary>
        /// Wraps ItsControlSizeProperty, whose registered name is ControlSize, so XAML and bindings
        /// refer to it by that name.
        /// </summary>
        public Size ControlSize
        {
            get { return (Size)GetValue(ItsControlSizeProperty); }
            set { SetValue(ItsControlSizeProperty, value); }
        }
    }
}
