namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	public partial class GroupMembersTableViewModel
	{
		/// <summary>
		/// The committed half subscribes to nothing and holds nothing to release.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
