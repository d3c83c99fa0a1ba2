namespace RalnoVan.Cloud
{
    /// <summary>
    /// How a cloud call ended, see <see cref="RalnoVanWebResponse.GetHttpRequestResult"/>.
    /// </summary>
    public enum HttpRequestResult
    {
        Success,
        Created,
        NoContent,
        Unauthorized,
        Forbidden,
        NetworkError,
        Failed
    }
}
