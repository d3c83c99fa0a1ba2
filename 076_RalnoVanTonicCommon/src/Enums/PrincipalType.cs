namespace RalnoVan.Tonic.Common.Enums
{
    /// <summary>
    /// The kind of a signed-in account. No caller names a member, so none is declared here.
    /// </summary>
    public enum PrincipalType
    {
    }
}
