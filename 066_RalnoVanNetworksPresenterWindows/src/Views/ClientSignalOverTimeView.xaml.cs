/*
 * Hosts a client signal graph, which MEF exports and fills by importing its view model as the
 * DataContext. After construction, each size change of GraphContainer is copied into the
 * ControlSize dependency property, which bindings can read. The clipboard button runs a command
 * that copies ContentContainer. Dispose must be called to detach the size handler.
 */
using RalnoVan.Inssider;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class ClientSignalOverTimeView : UserControl, IDisposable
    {
        public static readonly DependencyProperty ControlSizeProperty = DependencyProperty.Register("ControlSize", typeof(Size), typeof(ClientSignalOverTimeView));
        public Size ControlSize
        {
            get { return (Size)GetValue(ControlSizeProperty); }
            set { SetValue(ControlSizeProperty, value); }
        }

        /// <summary>
        /// MEF calls this setter-only property, so the imported view model becomes the DataContext
        /// for every binding in the view.
        /// </summary>
        [Import]
        ClientSignalOverTimeViewModel ItsGraphViewModel { set { DataContext = value; } }

        public DelegateCommand ItsCopyToClipboardCommand
        {
            get;
            protected set;
        }

        public ClientSignalOverTimeView ()
        {
            InitializeComponent();

            ItsCopyToClipboardCommand = new DelegateCommand(CopyGraphToClipboard);

            ClipboardButton.Command = ItsCopyToClipboardCommand;

            GraphContainer.SizeChanged += new SizeChangedEventHandler(GraphContainer_SizeChanged);
        }

        public void Dispose ()
        {
            // A new delegate still removes the handler, because delegates compare equal by target
            // and method.
            GraphContainer.SizeChanged -= new SizeChangedEventHandler(GraphContainer_SizeChanged);
        }

        private void GraphContainer_SizeChanged (object sender, SizeChangedEventArgs e)
        {
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }

        private void CopyGraphToClipboard ()
        {
            // Hidden keeps the button's layout space, so the content does not shift while it is
            // copied without the button, and the button is shown again afterwards.
            ClipboardButton.Visibility = Visibility.Hidden;

            ContentContainer.CopyToClipboard();

            ClipboardButton.Visibility = Visibility.Visible;
        }
    }
}
