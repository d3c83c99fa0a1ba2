/*
 * Integer drawing priorities, from Background at zero up to Highlighted at 4000.
 */
namespace RalnoVan.NetworksPresenter.Windows.Drawing {
  public enum DrawingPriority {
    Background = 0,
    Noteworthy = 1000,
    Selected = 3000,
    Highlighted = 4000
  }
}
