using System;

namespace RalnoVan.WiSpy.Exceptions
{
    /// <summary>An error the device layer reports to the user, with its kind.</summary>
    public class SDKException : Exception
    {
        public enum ERR_TYPE
        {
            WISPY_GENERIC_EXCEPTION
        }

        public ERR_TYPE ItsErrorType { get; private set; }

        public SDKException(string message, ERR_TYPE errorType)
            : base(message)
        {
            ItsErrorType = errorType;
        }
    }
}
