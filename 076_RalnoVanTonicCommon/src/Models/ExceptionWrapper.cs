#region Using directives

using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Diagnostics;

#endregion

namespace RalnoVan.Tonic.Common.Models
{
    /// <summary>
    /// This class holds methods that trace exceptions thrown by a wrapped call instead of letting them propagate.
    /// </summary>
    public class ExceptionWrapper
    {
        #region HandleProcessCorruptedExceptions

        /// <summary>
        /// Wraps a method's call that may throw, tracing any exception as a warning.
        /// Ex. An exception may be thrown when an object is being disposed. This method allows the call to complete without a crash.
        /// </summary>
        /// <typeparam name="T">Type of object that will be returned</typeparam>
        /// <param name="func">Method/function that will be called within the method</param>
        /// <returns>Returns an object of <typeparamref name="T"/>, or its default when an exception was caught</returns>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public T Wrap<T>(Func<T> func)
        {
            // Any exception from func is traced as a warning and swallowed; callers cannot tell a
            // failure from a real default result.
            try
            {
                // A null func throws NullReferenceException here, which is caught like any other
                // failure.
                return func.Invoke();
            }
            catch (ObjectDisposedException e)
            {
                Trace.TraceWarning(e.ToString());
            }
            catch (InvalidOperationException e)
            {
                Trace.TraceWarning(e.ToString());
            }
            catch (AccessViolationException e)
            {
                // AccessViolationException reaches this handler only because of
                // HandleProcessCorruptedStateExceptions on the method.
                Trace.TraceWarning(e.ToString());
            }
            catch (NullReferenceException e)
            {
                Trace.TraceWarning(e.ToString());
            }
            catch (Exception e)
            {
                Trace.TraceWarning(e.ToString());
            }

            // Reached only after a caught exception; yields null for reference types and zero for
            // value types.
            return default(T);
        }

        /// <summary>
        /// Same tracing behaviour as the generic overload, but with no result; any exception thrown
        /// by action is swallowed.
        /// </summary>
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        public void Wrap(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (InvalidOperationException e)
            {
                Trace.TraceWarning(e.ToString());
            }
            catch (AccessViolationException e)
            {
                Trace.TraceWarning(e.ToString());
            }
            catch (NullReferenceException e)
            {
                Trace.TraceWarning(e.ToString());
            }
            catch (Exception e)
            {
                Trace.TraceWarning(e.ToString());
            }
        }
        #endregion
    }
}
