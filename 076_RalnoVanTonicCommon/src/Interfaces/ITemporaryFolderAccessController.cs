namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The export under which the Monolith's TemporaryFolderAccessController is composed; its callers
    /// (the ProUIComposers) only hold it, so it declares no member.
    /// </summary>
    public interface ITemporaryFolderAccessController
    {
    }
}
