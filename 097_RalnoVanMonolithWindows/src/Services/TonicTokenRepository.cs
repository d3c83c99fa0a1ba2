/*
 * Exported under the ITokenRepository contract, so importers of that interface get this class;
 * storage goes through the injected IRegistryIO, keyed by a fixed GUID constant.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using Microsoft.Win32;

namespace RalnoVan.Monolith.Windows.Services
{
	/// <summary>
	/// Handles the saving and loading of the token associated with the user.
	/// </summary>
	[Export(typeof(ITokenRepository))]
	public partial class TonicTokenRepository : ITokenRepository
	{
		private const string TONIC_LICENSE_KEY_GUID = "{2731CD14-2F89-41FF-9F35-B166D12E4C4A}";

		private readonly IRegistryIO _registryIO;
	}
}
