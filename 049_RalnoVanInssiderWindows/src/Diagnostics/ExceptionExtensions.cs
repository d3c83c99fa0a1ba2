using System;
using System.Text;

namespace RalnoVan.Inssider.Windows
{
    internal static class ExceptionExtensions
    {
        /// <summary>
        /// The exception's type and message, followed by those of its inner exceptions, for a log line.
        /// </summary>
        internal static string NiceMessage(this Exception exception)
        {
            var text = new StringBuilder();
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (text.Length > 0)
                    text.Append(" -> ");
                text.Append(current.GetType().Name).Append(": ").Append(current.Message);
            }

            return text.ToString();
        }

        /// <summary>
        /// The exception's type, message and stack trace, inner exceptions included, as the update
        /// and download services report it.
        /// </summary>
        internal static string Dump(this Exception exception)
        {
            return exception?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// The names the capture-program launchers give <see cref="NiceMessage"/>.
        /// </summary>
        internal static string Describe(this Exception exception)
        {
            return exception.NiceMessage();
        }

        internal static string Format(this Exception exception)
        {
            return exception.NiceMessage();
        }
    }
}
