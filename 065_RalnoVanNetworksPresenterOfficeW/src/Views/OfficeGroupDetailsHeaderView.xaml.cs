using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views {
    using System.ComponentModel.Composition;

    /// <summary>
    /// header of office group details
    /// </summary>
    [Export]
    public partial class OfficeGroupDetailsHeaderView : UserControl
    {
        /// <summary> if this object has satisfied its imports </summary>
        private bool _itsIsImportsSatisfied;
    }
}
