namespace RalnoVan.Cloud
{
    /// <summary>
    /// How a cached session upload ended, see <see cref="RalnoVanWebResponse.TheWebResponseCode"/>.
    /// </summary>
    public enum WebResponseCode
    {
        Success,
        Unauthorized,
        RateLimited,
        NetworkError,
        Failed
    }
}
