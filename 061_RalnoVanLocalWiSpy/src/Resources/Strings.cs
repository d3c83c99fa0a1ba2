namespace RalnoVan.Local.WiSpy
{
    /// <summary>
    /// The sweep logger's trace messages. Their texts are resources this code base does not hold;
    /// each lookup answers an opaque key of its own (its name), as the WiPry's strings do.
    /// </summary>
    internal static class Strings
    {
        internal static string SweepLogger_CreateNewSession_SessionInfo_ => nameof(SweepLogger_CreateNewSession_SessionInfo_);
        internal static string SweepLogger_LookUpSession_Band__0__Not_found => nameof(SweepLogger_LookUpSession_Band__0__Not_found);
    }
}
