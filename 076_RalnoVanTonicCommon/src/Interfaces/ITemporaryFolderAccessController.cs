namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The export under which the Monolith's TemporaryFolderAccessController is composed; its composer has it warn
    /// when Windows keeps the program from writing its temporary captures.
    /// </summary>
    public interface ITemporaryFolderAccessController
    {
        void WarnIfTemporaryFolderAccessBlocked();
    }
}
