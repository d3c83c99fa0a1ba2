/*
 * Exported as the IWebRequester that the reporter imports; it keeps the user, the proxy
 * configuration and the token repository, plus a POST timeout in milliseconds that subclasses can
 * reach.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.InssiderPro.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;
using RestSharp;

namespace RalnoVan.InssiderPro.Services
{
	[Export(typeof(IWebRequester))]
	public partial class UserWebRequester : IWebRequester
	{
		private readonly User _itsUser;
		private readonly IProxyConfigurationService _itsProxyConfiguration;
		private readonly ITokenRepository _itsTokenRepository;

		protected int _postTimeoutMs;
	}
}
