namespace RalnoVan.Infrastructure.Enums
{
    /// <summary>
    /// The key a text box last saw, as handed to an IValidator: the deletions it must react to
    /// and the copy key.
    /// </summary>
    public enum Key
    {
        None,
        Backspace,
        Delete,
        C
    }
}
