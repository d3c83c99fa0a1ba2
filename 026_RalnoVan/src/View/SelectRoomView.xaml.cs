/*
 * Sets up a WPF view whose data context is a SnapshotViewModel, resolved from the container once
 * at construction. Its ColorScheme dependency property pushes background and foreground brushes
 * into the control's own resource dictionary whenever the value changes.
 */
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.ViewModel;
using Ninject;

namespace RalnoVan.View
{
  /// <summary>
  /// Interaction logic for SelectRoomView.xaml
  /// </summary>
  public partial class SelectRoomView : UserControl
  {
    public SelectRoomView()
    {
      InitializeComponent();

      ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>();
    }

    /// <summary>
    /// Registered with a change callback, so every new value, including one set by a binding,
    /// reaches the instance handler below.
    /// </summary>
    public static readonly DependencyProperty ColorSchemeProperty =
      DependencyProperty.Register(nameof(ColorScheme), typeof(AbstractColorScheme), typeof(SelectRoomView),
        new FrameworkPropertyMetadata(OnColorSchemeChanged));

    public AbstractColorScheme ColorScheme
    {
      get => (AbstractColorScheme)GetValue(ColorSchemeProperty);
      set => SetValue(ColorSchemeProperty, value);
    }

    //This view doesn't change it's viewModel so it really only needs to undergo the setter when it's created
    public SnapshotViewModel ItsViewModel
    {
      set => DataContext = value;
    }

    private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      => ((SelectRoomView)d).OnColorSchemeChanged();

    private void OnColorSchemeChanged()
    {
      // Replaces the entries under these keys, so dynamic resource references to them pick up the
      // new brushes.
      Resources["BackgroundBrushResource"] = ColorScheme.ItsBackgroundBrush;
      Resources["ForegroundBrushResource"] = ColorScheme.ItsForegroundBrush;
    }
  }
}
