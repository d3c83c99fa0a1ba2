using System;

namespace RalnoVan.WiSpy.Models
{
    // Basic construction for any exceptions that happen when we're not malfunctioning
    public class HidInitializationException : Exception
    {
        /// <summary>
        /// The usual three exception constructors, so a caller can give a message and chain an
        /// inner cause.
        /// </summary>
        public HidInitializationException()
        {
        }

        public HidInitializationException(string message)
            : base(message)
        {
        }

        public HidInitializationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
