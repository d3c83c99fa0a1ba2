using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;
using RestSharp;

namespace RalnoVan.InssiderPro.Services
{
	public partial class UserWebRequester
	{
		[ImportingConstructor]
		public UserWebRequester(User user, IProxyConfigurationService proxyConfiguration, ITokenRepository tokenRepository)
		{
			_itsUser = user;
			_itsProxyConfiguration = proxyConfiguration;
			_itsTokenRepository = tokenRepository;
			_postTimeoutMs = 30000;
		}

		/// <summary>
		/// Posts the JSON through the configured proxy, with the stored sign-in token as the bearer for a
		/// signed-in user (a guest sends none). A server out of reach gives a response with status 0.
		/// </summary>
		public async Task<RestResponse> SendPostRequestAsync(string url, string jsonPayload)
		{
			var request = new RestRequest { Method = Method.Post };
			request.AddHeader("Accept", "application/json");

			string token = _itsUser.ItsGuestFlag ? null : _itsTokenRepository.ReadToken();
			if (!string.IsNullOrWhiteSpace(token))
			{
				request.AddHeader("Authorization", "Bearer " + token);
			}

			request.AddStringBody(jsonPayload, DataFormat.Json);

			var options = new RestClientOptions(url)
			{
				Timeout = TimeSpan.FromMilliseconds(_postTimeoutMs),
				Proxy = _itsProxyConfiguration.ConfigureProxy()
			};
			return await new RestClient(options).ExecuteAsync(request).ConfigureAwait(false);
		}
	}
}
