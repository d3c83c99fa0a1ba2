using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Monolith.Windows.Services
{
	/// <summary>
	/// Provides a trial link for the Upgrade menu item.
	/// </summary>
	[Export(typeof(IMenuLoaderService))]
	public class TrialMenuService : IMenuLoaderService
	{
		internal readonly IMenuService menuService;
		/// <summary>
		/// Readonly, unlike the User field imports in the other menu services, so it must arrive
		/// during construction.
		/// </summary>
		private readonly User _user;
		private TrialMenuItem _trialMenuItem;
		public int ItsTopLevelPreferredPosition
		{
			get;
		}
	}
}
