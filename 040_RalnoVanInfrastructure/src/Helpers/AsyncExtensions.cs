/*
 * Cancels a CancellationTokenSource at most once, returning true only when this call itself
 * requested cancellation.
 */
using System.Threading;

namespace RalnoVan.Infrastructure.Helpers
{
    public static class AsyncExtensions
    {
        public static bool TryCancel(this CancellationTokenSource token)
        {
            if (token == null || !token.Token.CanBeCanceled)
                return false;

            if (!token.IsCancellationRequested)
            {
                token.Cancel();
                return true;
            }

            return false;
        }
    }
}
