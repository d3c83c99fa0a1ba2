using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalnoVan.Monolith.Windows
{
	public partial class NullAmplitudeClient
	{
		/// <summary>
		/// Sends nothing; every post is answered as not delivered.
		/// </summary>
		public Task<HttpResponseMessage> PostDataAsync(Dictionary<string, object> dict)
		{
			return Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable));
		}

		/// <summary>
		/// Sends nothing; every post is answered as not delivered.
		/// </summary>
		public Task<HttpResponseMessage> PostDataAsync(string data)
		{
			return Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable));
		}
	}
}
