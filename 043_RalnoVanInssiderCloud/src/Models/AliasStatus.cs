/*
 * Records whether an alias came from the cloud, is new, or has changed.
 */
namespace RalnoVan.Inssider.Cloud.Models
{
    public enum AliasStatus
    {
        FromCloud,
        New,
        Changed
    }
}
