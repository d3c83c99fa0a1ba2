using System;

namespace RalnoVan.DBxFirmwareUpdater.Model
{
    /// <summary>
    /// An exception that is used specifically for exceptions originating from the bootloader.
    /// </summary>
    public sealed class BootloaderException : ApplicationException
    {

        /// <summary>
        /// Standard constructor. Uses string.Format() to create a message given the provided message format and parameters.
        /// </summary>
        /// <param name="message">Message format for the exception, to be used with string.Format().</param>
        /// <param name="args">Parameters to insert into the format, using string.Format().</param>
        public BootloaderException(string message, params object[] args)
            : base(string.Format(message, args))
        {
        }

        /// <summary>
        /// Throws BootloaderException, using the specified format to generate it.
        /// </summary>
        /// <param name="message">Message format for the exception, to be used with string.Format().</param>
        /// <param name="args">Parameters to insert into the format, using string.Format().</param>
        public static void Throw(string message, params object[] args)
        {
            // The message is formatted while the exception is built, so a null format or
            // placeholders that don't match args raise ArgumentNullException or FormatException
            // here instead of BootloaderException. This method never returns normally.
            throw new BootloaderException(message, args);
        }
    }
}
