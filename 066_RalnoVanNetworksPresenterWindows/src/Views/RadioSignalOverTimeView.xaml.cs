/*
 * Hosts a signal-over-time graph whose view model is injected by MEF composition and used as the
 * data context. Size changes of the graph container are mirrored into the ControlSize dependency
 * property. A command bound to the clipboard button hands the content container to
 * CaptureHelper.SaveVisual. Dispose detaches the size handler attached in the constructor.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using RalnoVan.Inssider;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class RadioSignalOverTimeView : IDisposable, IComponentConnector
    {
        private DelegateCommand itsCopyToClipboardCommand;

        /// <summary>
        /// Set-only import: the injected view model becomes the DataContext that the view's
        /// bindings resolve against.
        /// </summary>
        [Import]
        RadioSignalOverTimeViewModel ItsGraphViewModel
        {
            set => DataContext = value;
        }
        public Size ControlSize
        {
            get => (Size)GetValue(ControlSizeProperty);
            set => SetValue(ControlSizeProperty, value);
        }
        public DelegateCommand ItsCopyToClipboardCommand
        {
            get => itsCopyToClipboardCommand;
            protected set => itsCopyToClipboardCommand = value;
        }
        public static readonly DependencyProperty ControlSizeProperty = DependencyProperty.Register("ControlSize", typeof(Size), typeof(RadioSignalOverTimeView));
        public RadioSignalOverTimeView()
        {
            InitializeComponent();
            // Unsubscribed in Dispose.
            GraphContainer.SizeChanged += OnGraphContainerSizeChanged;
            ItsCopyToClipboardCommand = new DelegateCommand(CopyToClipboard);
            ClipboardButton.Command = ItsCopyToClipboardCommand;
        }
        public void Dispose()
        {
            GraphContainer.SizeChanged -= OnGraphContainerSizeChanged;
        }
        private void OnGraphContainerSizeChanged(object sender, SizeChangedEventArgs eventArgs)
        {
            Size newSize = eventArgs.NewSize;
            double width = newSize.Width;
            newSize = eventArgs.NewSize;
            // For example, a container resized to 400 by 300 sets ControlSize to 400 by 300.
            ControlSize = new Size(width, newSize.Height);
        }
        private void CopyToClipboard()
        {
            // Hidden during the capture so the button is left out of the image if it lies inside
            // ContentContainer, then shown again.
            ClipboardButton.Visibility = System.Windows.Visibility.Hidden;
            CaptureHelper.SaveVisual(ContentContainer);
            ClipboardButton.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
