/// <summary>
/// The first two distinct session indices the session panel found; -1 where none was found.
/// </summary>
internal struct CodeRange
{
    public int Start;

    public int End;
}
