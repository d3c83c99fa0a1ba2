/*
 * Hosts a waterfall graph in a composition-exported WPF view. Once composition fills the
 * view-model field, that view model becomes the DataContext. Each resize of the graph container is
 * mirrored into ControlSize, and that size is handed to the view model once, at load.
 */
namespace RalnoVan.NetworksPresenter.Windows.Views {
  using System;
  using System.ComponentModel.Composition;
  using System.Windows;
  using RalnoVan.NetworksPresenter.Windows.ViewModels;

  /// <summary>
  ///   Interaction logic for TwoGhzWaterfallView.xaml
  /// </summary>
  [Export]
  public partial class TwoGhzWaterfallView : IPartImportsSatisfiedNotification, IDisposable {
    public static readonly DependencyProperty ItsControlSizeProperty = DependencyProperty.Register(
      nameof(ControlSize),
      typeof(Size),
      typeof(TwoGhzWaterfallView),
      new UIPropertyMetadata(new Size(0, 0))
    );

    [Import]
    private TwoGhzWaterfallViewModel ViewModel;

    public Size ControlSize {
      get => (Size)GetValue(ItsControlSizeProperty);
      set => SetValue(ItsControlSizeProperty, value);
    }

    public TwoGhzWaterfallView() {
      InitializeComponent();
      Loaded += ControlLoaded;
      GraphContainer.SizeChanged += ControlSizeChanged;
    }

    public void Dispose() => GraphContainer.SizeChanged -= ControlSizeChanged;

    /// <summary>
    /// Reads the view model back through DataContext, so OnImportsSatisfied must have run first.
    /// Later resizes do not reach the view model.
    /// </summary>
    private void ControlLoaded(object s, RoutedEventArgs e) => (DataContext as TwoGhzWaterfallViewModel).ItsViewModelControlSize = ControlSize;

    public void OnImportsSatisfied() => DataContext = ViewModel;

    private void ControlSizeChanged(object s, SizeChangedEventArgs e) => ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
  }
}
