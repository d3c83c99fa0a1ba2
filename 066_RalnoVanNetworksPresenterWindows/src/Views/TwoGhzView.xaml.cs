/*
 * Hosts a graph in a composition-exported WPF view whose imported view model becomes its
 * DataContext. Each resize of the graph container is mirrored into ControlSize, and that size
 * reaches the view model once, when the view loads.
 */
namespace RalnoVan.NetworksPresenter.Windows.Views {
  using System;
  using System.ComponentModel.Composition;
  using System.Windows;
  using RalnoVan.NetworksPresenter.Windows.ViewModels;

  /// <summary>
  ///   Interaction logic for TwoGhzView.xaml
  /// </summary>
  [Export]
  public partial class TwoGhzView : IDisposable {
    /// <summary>
    /// Defaults to 0×0, which is the value seen until the first resize.
    /// </summary>
    public static readonly DependencyProperty ItsControlSizeProperty = DependencyProperty.Register(
      nameof(ControlSize),
      typeof(Size),
      typeof(TwoGhzView),
      new UIPropertyMetadata(new Size(0, 0))
    );

    public Size ControlSize {
      get => (Size)GetValue(ItsControlSizeProperty);
      set => SetValue(ItsControlSizeProperty, value);
    }

    [Import]
    internal TwoGhzGraphViewModel ItsGraphViewModel {
      get => (TwoGhzGraphViewModel)DataContext;
      set => DataContext = value;
    }

    public TwoGhzView() {
      InitializeComponent();
      Loaded += ControlLoaded;
      GraphContainer.SizeChanged += ControlSizeChanged;
    }

    public void Dispose() => GraphContainer.SizeChanged -= ControlSizeChanged;

    /// <summary>
    /// Later resizes update ControlSize only, not the view model.
    /// </summary>
    private void ControlLoaded(object s, RoutedEventArgs e) => ItsGraphViewModel.ItsViewModelControlSize = ControlSize;

    private void ControlSizeChanged(object s, SizeChangedEventArgs e) => ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
  }
}
