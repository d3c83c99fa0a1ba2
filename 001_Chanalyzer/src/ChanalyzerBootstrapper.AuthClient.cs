/// <summary>
/// The rest of the bootstrapper: the sign-in client's identity.
/// </summary>
internal sealed partial class ChanalyzerBootstrapper
{
	/// <summary>
	/// The sign-in client id is a hidden value of the product; this returns an opaque key of its own
	/// in its place (the sign-in server is not here, so it is never checked).
	/// </summary>
	private static string GetAuthClientId()
	{
		return "GetAuthClientId";
	}
}
