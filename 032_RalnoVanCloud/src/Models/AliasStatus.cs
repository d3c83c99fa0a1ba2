/*
 * Tags an alias as from the cloud, new, or changed.
 */
namespace RalnoVan.Cloud.Models
{
    public enum AliasStatus
    {
        FromCloud,
        New,
        Changed
    }
}
