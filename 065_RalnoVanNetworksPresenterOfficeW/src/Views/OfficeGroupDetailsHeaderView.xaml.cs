using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views {
    using System.ComponentModel.Composition;

    /// <summary>
    /// header of office group details
    /// </summary>
    [Export]
    public partial class OfficeGroupDetailsHeaderView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary> if this object has satisfied its imports </summary>
        private bool _itsIsImportsSatisfied;

        /// <summary> the selected radio's edit alias button, which nothing else places </summary>
        [Import]
        private EditAliasView _itsEditAliasView;

        public void OnImportsSatisfied()
        {
            Content = _itsEditAliasView;
            _itsIsImportsSatisfied = true;
        }
    }
}
