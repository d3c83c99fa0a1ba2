/// <summary>
/// What SessionPanel's header asks of it: whether the details are shown, which is the visibility the
/// last refresh was given (shown after a state is applied, hidden once the preferences are).
/// </summary>
internal sealed partial class SessionPanel
{
    private bool IsDetailsShown()
    {
        return isVisible;
    }
}
