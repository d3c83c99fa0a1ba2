/*
 * WPF control whose data context is a SnapshotViewModel taken from the Ninject kernel when it is
 * built. Its colors follow the ColorScheme dependency property: each change runs a static callback
 * that copies the scheme's background and foreground brushes into the control's resource
 * dictionary.
 */
namespace RalnoVan.View
{
    using System.Windows;
    using System.Windows.Controls;
    using RalnoVan.Chrome;
    using RalnoVan.Diagnostics;
    using RalnoVan.Resources;
    using RalnoVan.ViewModel;
    using Ninject;

    public partial class NoRoomAvailableView : UserControl
    {
        /// <summary>
        /// Registered with a change callback and no default value, so brushes are copied only once
        /// a scheme is assigned.
        /// </summary>
        public static readonly DependencyProperty ColorSchemeProperty =
                DependencyProperty.Register("ColorScheme",
                                            typeof(AbstractColorScheme),
                                            typeof(NoRoomAvailableView),
                                            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorSchemeChanged)));

        public AbstractColorScheme ColorScheme
        {
            get { return (AbstractColorScheme)GetValue(ColorSchemeProperty); }
            set { SetValue(ColorSchemeProperty, value); }
        }

        /// <summary>
        /// Set the viewModel for this view
        /// </summary>
        public SnapshotViewModel ItsViewModel
        {
            set { this.DataContext = value; }
        }       

        /// <summary>
        /// Constructor
        /// </summary>
        public NoRoomAvailableView()
        {
            InitializeComponent();
            ItsViewModel = Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>();
        }

        /// <summary>
        /// The static callback receives the changed instance as d and forwards to its instance
        /// method.
        /// </summary>
        private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NoRoomAvailableView)d).ApplyColorScheme();
        }

        private void ApplyColorScheme()
        {
            // Writes under fixed keys, so anything looking up these names sees the new brushes on
            // each scheme change.
            this.Resources["ItsBackgroundBrush"] = this.ColorScheme.ItsBackgroundBrush;
            this.Resources["ItsForegroundBrush"] = this.ColorScheme.ItsForegroundBrush;
        }
    }
}
