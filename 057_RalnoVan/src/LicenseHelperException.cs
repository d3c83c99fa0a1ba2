using System;

/// <summary>
/// Has no message or data; only its type tells a catch block where it came from.
/// </summary>
internal sealed class LicenseHelperException : Exception
{
    public LicenseHelperException()
    {
    }
}
