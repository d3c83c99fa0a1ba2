using System;
using RalnoVan.Cloud.Interfaces;

namespace RalnoVan.Cloud.Services
{
	public partial class SessionService
	{
		/// <summary>
		/// The session service of the crash post-processor: it only sends what the cache holds.
		/// </summary>
		/// <param name="sessionCacheService">The cache of the crashed session.</param>
		public SessionService(ISessionCacheService sessionCacheService)
		{
			_sessionCacheService = sessionCacheService;
			_sessionLock = new object();
		}

		/// <summary>
		/// How long the post-processor may take: the cache service's limit for sending.
		/// </summary>
		public TimeSpan WaitAndProcessTime()
		{
			return TimeSpan.FromMinutes(_sessionCacheService.ItsCacheSendCancelMinutes);
		}
	}
}
