/*
 * Window that loads its XAML layout on construction and closes itself when its routed event
 * handler runs.
 */
using System.Windows;

namespace RalnoVan.View {
    /// <summary>
    /// Interaction logic for MetaCareExpiredMessageWindow.xaml
    /// </summary>
    public partial class MetaCareExpiredMessageWindow : Window {
        public MetaCareExpiredMessageWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Its signature fits RoutedEventHandler, so it can handle a routed event such as a click;
        /// both arguments are ignored.
        /// </summary>
        void CloseWindow(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}
