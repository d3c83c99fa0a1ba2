using RalnoVan.Provisioning.Models;

namespace RalnoVan.Inssider.Mac.Services
{
	public abstract partial class BaseBootstrapper
	{
		protected BaseBootstrapper()
		{
		}

		/// <summary>
		/// A bootstrapper made for a signed-in user (the Plus program).
		/// </summary>
		protected BaseBootstrapper(User user)
		{
			ItsUser = user;
		}

		/// <summary>
		/// The signed-in user; null for the programs without sign-in.
		/// </summary>
		protected User ItsUser { get; private set; }
	}
}
