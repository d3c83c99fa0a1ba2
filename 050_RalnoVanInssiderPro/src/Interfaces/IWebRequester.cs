/*
 * Contract for posting a JSON body to a URL; UserActionReporter sends its action reports through
 * it.
 */
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;
using RestSharp;
using IRestResponse = RestSharp.RestResponse;

namespace RalnoVan.InssiderPro.Interfaces
{
	public interface IWebRequester
	{
		Task<IRestResponse> SendPostRequestAsync([NotNull]string url, [NotNull]string jsonPayload);
	}
}
