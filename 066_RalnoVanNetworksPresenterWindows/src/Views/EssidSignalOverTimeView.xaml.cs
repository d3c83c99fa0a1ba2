/*
 * Shows an essid's signal graph as a WPF user control whose DataContext is the view model MEF
 * imports, and publishes the graph area's size through a dependency property that bindings can
 * use. The constructor hooks a copy command to the clipboard button and subscribes to size
 * changes. Dispose removes that subscription.
 */
using RalnoVan.Inssider;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Action = System.Action;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// A view for displaying an essid's signal strength over time.
    /// </summary>
    [Export]
    public partial class EssidSignalOverTimeView : UserControl, IDisposable
    {
        #region Fields

        #region Dependency Property Fields

        /// <summary>
        /// Registered without metadata, so it holds default(Size), 0 by 0, until the first
        /// SizeChanged fires.
        /// </summary>
        public static readonly DependencyProperty ControlSizeProperty =
            DependencyProperty.Register("ControlSize", typeof(Size), typeof(EssidSignalOverTimeView));

        #endregion

        #endregion

        #region Properties

        #region Dependency Properties

        /// <summary>
        /// This property is updated whenever the size of the GraphContainer grid element changes.
        /// </summary>
        public Size ControlSize { get { return (Size)GetValue(ControlSizeProperty); } set { SetValue(ControlSizeProperty, value); } }

        #endregion

        #region MEF Imported Properties

        /// <summary>
        /// This is write-only: the imported view model becomes the DataContext that the XAML
        /// bindings resolve against.
        /// </summary>
        [Import] internal ViewModels.EssidSignalOverTimeViewModel ItsGraphViewModel { set { DataContext = value; } }

        #endregion

        public DelegateCommand ItsCopyToClipboardCommand { get; protected set; }

        #endregion

        #region Constructor

        public EssidSignalOverTimeView()
        {
            InitializeComponent();

            ItsCopyToClipboardCommand = new DelegateCommand(() =>
            {
                // Hidden rather than Collapsed leaves the layout unchanged while the copy runs.
                ClipboardButton.Visibility = Visibility.Hidden;

                ContentContainer.CopyToClipboard();

                ClipboardButton.Visibility = Visibility.Visible;
            });

            // This must follow InitializeComponent, which creates GraphContainer.
            GraphContainer.SizeChanged += GraphContainerSizeChanged;

            ClipboardButton.Command = ItsCopyToClipboardCommand;
        }

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
            GraphContainer.SizeChanged -= GraphContainerSizeChanged;
        }

        #region Event Handler

        void GraphContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // For example, resizing the container to 400 by 300 sets ControlSize to 400 by 300.
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }

        #endregion

        #endregion
    }
}
