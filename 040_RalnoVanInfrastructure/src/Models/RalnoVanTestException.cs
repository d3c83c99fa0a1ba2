#region

using System;

#endregion

namespace RalnoVan.Infrastructure.Models
{
    /// <summary>
    ///     This is a subclassed exception for testing exception messages and flags.
    /// </summary>
    public class RalnoVanTestException : Exception
    {
        private string _invocator;

        /// <summary>
        ///     Constructor for exception
        /// </summary>
        /// <param name="invocator">Note what called the exception</param>
        public RalnoVanTestException(string invocator)
            : base("This is a Test Exception")
        {
            // The message is always the fixed text. The invocator is the only per-instance detail
            // and cannot change after construction.
            ItsInvocator = invocator;
        }

        /// <summary>
        ///     Note where this was called from
        /// </summary>
        public string ItsInvocator
        {
            get => _invocator;
            private set => _invocator = value;
        }
    }
}
