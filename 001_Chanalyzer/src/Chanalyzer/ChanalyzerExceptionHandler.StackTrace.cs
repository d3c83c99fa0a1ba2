using System;
using System.Text;

namespace Chanalyzer
{
    public partial class ChanalyzerExceptionHandler
    {
        /// <summary>
        /// The stack traces of the exception and of each inner exception under it, outermost
        /// first, each headed by its exception's type and message.
        /// </summary>
        private static string GetEntireStackTrace(Exception e)
        {
            StringBuilder trace = new StringBuilder();
            for (Exception current = e; current != null; current = current.InnerException)
            {
                trace.AppendLine(current.GetType().FullName + ": " + current.Message);
                trace.AppendLine(current.StackTrace);
            }
            return trace.ToString();
        }
    }
}
