namespace RalnoVan.UnilyticsLogger.Implementation;

/// <summary>
/// What has changed since the recording was last saved; the session manager marks a deleted
/// session here.
/// </summary>
public static class SaveStateManager
{
    private static volatile bool _sessionDeletedFlag;

    public static bool ItsSessionDeletedFlag
    {
        get { return _sessionDeletedFlag; }
        set { _sessionDeletedFlag = value; }
    }
}
