/*
 * Implements IInternetConnectionChecker by forwarding each call to the static
 * InternetConnectionChecker in the Services namespace.
 */
#region

using RalnoVan.Infrastructure.Interfaces;

#endregion

internal sealed class InternetConnectionCheckerAdapter : IInternetConnectionChecker
{
    public bool IsConnected(string url = null)
    {
        return RalnoVan.Infrastructure.Services.InternetConnectionChecker.IsConnected(url);
    }
}
