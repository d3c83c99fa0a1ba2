namespace RalnoVan.Infrastructure.Windows.MenuManager
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MenuUserControl.xaml.
    /// </summary>
    [Export]
    public partial class MenuUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuUserControl"/> class.
        /// </summary>
        public MenuUserControl()
        {
            // The view model arrives through the MEF import setter, which composition runs after
            // this constructor; the named menus from the XAML exist before any binding to that
            // data context is applied.
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the view model.
        /// </summary>
        [Import]
        public MenuUserControlViewModel ViewModel { set => this.DataContext = value; }
    }
}
