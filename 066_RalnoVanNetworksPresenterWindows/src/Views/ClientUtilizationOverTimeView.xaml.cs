/*
 * Shows a client utilization graph and is built like the signal view. MEF exports the control and
 * hands it its view model, which is set as the DataContext. The constructor must run
 * InitializeComponent before the command and size handler are wired, because ClipboardButton and
 * GraphContainer only exist after it. Every resize of GraphContainer writes its new width and
 * height into ControlSize for bindings to use. The copy command briefly hides the clipboard button
 * while ContentContainer is copied. Dispose unhooks the resize handler.
 */
using RalnoVan.Inssider;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class ClientUtilizationOverTimeView : UserControl, IDisposable
    {
        #region Fields

        #region Public Fields

        /// <summary>
        /// Registered without metadata, so ControlSize reads as 0 by 0 until GraphContainer first
        /// reports a size.
        /// </summary>
        public static readonly DependencyProperty ControlSizeProperty = DependencyProperty.Register("ControlSize", typeof(Size), typeof(ClientUtilizationOverTimeView));
        public Size ControlSize
        {
            get { return (Size)GetValue(ControlSizeProperty); }
            set { SetValue(ControlSizeProperty, value); }
        }
        [Import]
        ClientUtilizationOverTimeViewModel ItsGraphViewModel { set { DataContext = value; } }
        public DelegateCommand ItsCopyToClipboardCommand { get; protected set; }
        #endregion

        #endregion

        #region Methods

        #region Constructors

        public ClientUtilizationOverTimeView ()
        {
            InitializeComponent();
            ItsCopyToClipboardCommand = new DelegateCommand(CopyGraphToClipboard);
            ClipboardButton.Command = ItsCopyToClipboardCommand;
            // Subscribed after InitializeComponent, because GraphContainer is still null before it
            // runs.
            GraphContainer.SizeChanged += new SizeChangedEventHandler(GraphContainer_SizeChanged);
        }

        #endregion

        #region Public Methods


        public void Dispose ()
        {
            GraphContainer.SizeChanged -= new SizeChangedEventHandler(GraphContainer_SizeChanged);
        }

        #endregion

        #region Private Methods

        private void GraphContainer_SizeChanged (object sender, SizeChangedEventArgs e)
        {
            // For example, a container resized to 400 by 250 sets ControlSize to 400 by 250.
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }

        private void CopyGraphToClipboard ()
        {
            // The button is hidden only for the copy and made visible again at once.
            ClipboardButton.Visibility = Visibility.Hidden;

            ContentContainer.CopyToClipboard();

            ClipboardButton.Visibility = Visibility.Visible;
        }

        #endregion

        #endregion
    }
}
