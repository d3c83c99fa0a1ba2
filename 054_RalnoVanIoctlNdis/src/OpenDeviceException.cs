/*
 * An ApplicationException subtype whose only constructor passes the message straight to the base.
 */
using System;

namespace RalnoVan.IoctlNdis
{
    public class OpenDeviceException : ApplicationException
    {
       public OpenDeviceException( string message )
            :base ( message)
        {}
    }
}
