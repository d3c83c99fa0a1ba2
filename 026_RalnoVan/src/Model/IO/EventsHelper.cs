/*
 * Raises multicast delegates by calling each subscriber separately, so one subscriber's exception
 * does not stop the rest. Three modes share one core, InvokeDelegate. UnsafeFire calls subscribers
 * in turn on the caller's thread, UnsafeFireInParallel starts them on other threads and blocks
 * until all finish, and UnsafeFireAsync starts them and returns at once. A subscriber whose target
 * implements ISynchronizeInvoke and reports InvokeRequired is run through that target's Invoke, so
 * UI-bound handlers execute on their owning thread. The typed Fire, FireInParallel and FireAsync
 * overloads only pack their arguments, in parameter order, into an object array and hand it to the
 * matching Unsafe method.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using RalnoVan.Model.Utils;

namespace RalnoVan.Model.IO
{
    public static class EventsHelper
    {
        #region Privates
        
        /// <summary>
        /// Signature matching InvokeDelegate, so a delegate of this type can be started on the
        /// thread pool with BeginInvoke and its completion observed through the returned
        /// IAsyncResult.
        /// </summary>
        private delegate void AsyncFire(Delegate del, object[] args);

        /// <summary>
        /// Cached delegate over KillWaitHandle, created on the first parallel fire and reused by
        /// later ones to close each finished wait handle.
        /// </summary>
        private static Action<WaitHandle> _disposeHandle;
        /// <summary>
        /// Cached completion callback over AsyncDispose, created on the first async fire and passed
        /// to every BeginInvoke there, so each call's wait handle is closed when that call ends.
        /// </summary>
        private static AsyncCallback _disposeHandleCallback;

        /// <summary>
        /// Runs one single-target delegate with the given arguments. A target that is an
        /// ISynchronizeInvoke reporting InvokeRequired gets the call marshalled through Invoke, and
        /// any other target is called directly with DynamicInvoke.
        /// </summary>
        private static void InvokeDelegate(Delegate del, object[] args)
        {
            try
            {
                ISynchronizeInvoke invokable = del.Target as ISynchronizeInvoke;

                //if it's null (aka doesn't have an invoke required) or doesn't require invoking
                if (invokable == null || !invokable.InvokeRequired)
                {
                    // DynamicInvoke binds args by position to the handler's parameters, so the
                    // array must match the handler's parameter count and types or the call throws,
                    // and that exception is swallowed below.
                    del.DynamicInvoke(args);
                }
                else
                {
                    // Invoke blocks this thread until the owning thread has run the handler, which
                    // is why the parallel mode runs owner-thread listeners inline instead.
                    invokable.Invoke(del, args);
                }
            }
            catch (Exception)
            {
                //swallow the dynamic invoke exceptions so they don't propegate.
            }
        }

        private static void KillWaitHandle(WaitHandle handle)
        {
            handle.Close();
        }

        /// <summary>
        /// Async completion callback: runs when one BeginInvoke call finishes and closes that
        /// call's wait handle.
        /// </summary>
        private static void AsyncDispose(IAsyncResult asyncResult)
        {
            asyncResult.AsyncWaitHandle.Close();
        }

        #endregion

        /// <summary>
        /// Calls the delegates attached to an event one after another.
        /// </summary>
        /// <param name="del"></param>
        /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnsafeFire(Delegate del, params Object[] args)
        {
            // Only a warning is traced here; the array is still passed on as given.
            if (args.Length > 7)
            {
                Trace.TraceWarning(@"Only the first 7 args are used.");
            }
            
            // A null delegate means the event has no subscribers, so nothing is called and no
            // error is raised.
            if (del == null) return;

            // GetInvocationList splits the multicast delegate into its single targets so each can
            // be called and fail on its own; for an event with handlers A then B, A runs and then
            // B, even if A throws.
            Delegate[] listeners = del.GetInvocationList();
            
            foreach (Delegate d in listeners)
            {
                try
                {
                    InvokeDelegate(d, args);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Calls the delegates attached to an EventHandler in parallel 
        /// and guarentees that all of them will be called before returning.
        /// </summary>
        /// <param name="del"></param>
        /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnsafeFireInParallel(Delegate del, params Object[] args)
        {
            if (args.Length > 7)
            {
                Trace.TraceWarning(@"Only the first 7 args are used.");
            }

            if (del == null) return;
            
            Delegate[] listeners = del.GetInvocationList();

            // Capacity is the listener count; fewer handles end up here when some listeners run
            // inline.
            List<WaitHandle> handles = new List<WaitHandle>(listeners.Length);
            // Converting the method group to the private delegate type is what makes BeginInvoke
            // available for it.
            AsyncFire invoker = InvokeDelegate;

            foreach (Delegate d in listeners)
            {
                // Listeners owned by the calling thread run here, since marshalling them back
                // would wait on this thread while it is blocked below.
                ISynchronizeInvoke owner = d.Target as ISynchronizeInvoke;
                if (owner != null && !owner.InvokeRequired)
                {
                    InvokeDelegate(d, args);
                    continue;
                }
                // Other listeners run on a thread pool thread via delegate BeginInvoke.
                IAsyncResult handle = invoker.BeginInvoke(d, args, null, null);
                // Each started listener contributes one wait handle that signals when its call has
                // finished.
                handles.Add(handle.AsyncWaitHandle);
            }
            WaitHandle[] handleArray = handles.ToArray();
            // Each handle is waited on separately, so any number of handles works on STA threads too.
            foreach (WaitHandle waitHandle in handleArray)
                waitHandle.WaitOne();
            if (_disposeHandle == null)
                _disposeHandle = KillWaitHandle;

            // The handles are closed only after every wait has returned, so none is closed while
            // still being waited on.
            Array.ForEach(handleArray, _disposeHandle);
        }

        /// <summary>
        /// Calls the delegates attached to an EventHandler asynchronously 
        /// and returns without waiting for them.
        /// </summary>
        /// <param name="del"></param>
        /// <param name="args"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static void UnsafeFireAsync(Delegate del, params Object[] args)
        {
            if (args.Length > 7)
            {
                Trace.TraceWarning(@"Only the first 7 args are used.");
            }

            if (del == null) return;

            Delegate[] listeners = del.GetInvocationList();
            AsyncFire invoker = InvokeDelegate;

            if (_disposeHandleCallback == null)
                _disposeHandleCallback = AsyncDispose;

            AsyncCallback callback = _disposeHandleCallback;

            foreach (Delegate d in listeners)
            {
                // No wait and no result are kept: exceptions are swallowed inside InvokeDelegate
                // and the callback closes the handle, so the caller cannot learn when or whether
                // listeners ran. The same args array is handed to every pool call.
                invoker.BeginInvoke(d, args, callback, null);
            }
        }

        /// <summary>
        /// Example of the packing: Fire(handler, this, EventArgs.Empty) becomes UnsafeFire(handler,
        /// { this, EventArgs.Empty }), which calls each subscriber as handler(this,
        /// EventArgs.Empty) in turn.
        /// </summary>
        public static void Fire(EventHandler del, Object sender, EventArgs e)
        {
            UnsafeFire(del, new Object[] { sender, e });
        }

        public static void Fire<T>(EventHandler<T> del, Object sender, T t)
            where T : EventArgs
        {
            UnsafeFire(del, new Object[] { sender, t });
        }

        /// <summary>
        /// The parameterless form passes an empty array, so subscribers are called with no
        /// arguments.
        /// </summary>
        public static void Fire(GenericEventHandler del)
        {
            UnsafeFire(del, new Object[0]);
        }

        public static void Fire<T>(GenericEventHandler<T> del, T t)
        {
            UnsafeFire(del, new Object[] { t });
        }

        public static void Fire<T, TU>(GenericEventHandler<T, TU> del, T t, TU u)
        {
            UnsafeFire(del, new Object[] { t, u });
        }

        public static void Fire<T, TU, TV>(GenericEventHandler<T, TU, TV> del, T t, TU u, TV v)
        {
            UnsafeFire(del, new Object[] { t, u, v });
        }

        public static void Fire<T, TU, TV, TW>(GenericEventHandler<T, TU, TV, TW> del, T t, TU u, TV v, TW w)
        {
            UnsafeFire(del, new Object[] { t, u, v, w });
        }

        public static void Fire<T, TU, TV, TW, TX>(GenericEventHandler<T, TU, TV, TW, TX> del, T t, TU u, TV v, TW w, TX x)
        {
            UnsafeFire(del, new Object[] { t, u, v, w, x });
        }

        public static void Fire<T, TU, TV, TW, TX, TY>(GenericEventHandler<T, TU, TV, TW, TX, TY> del, T t, TU u, TV v, TW w, TX x, TY y)
        {
            UnsafeFire(del, new Object[] { t, u, v, w, x, y });
        }

        public static void Fire<T, TU, TV, TW, TX, TY, TZ>(GenericEventHandler<T, TU, TV, TW, TX, TY, TZ> del,
                                                           T t, TU u, TV v, TW w, TX x, TY y, TZ z)
        {
            UnsafeFire(del, new Object[] { t, u, v, w, x, y, z });
        }

        /// <summary>
        /// Returns only after every subscriber of del has run, either inline on this thread or on a
        /// pool thread that has signalled completion.
        /// </summary>
        public static void FireInParallel(EventHandler del, Object sender, EventArgs e)
        {
            UnsafeFireInParallel(del, new Object[] { sender, e });
        }

        public static void FireInParallel<T>(EventHandler<T> del, Object sender, T t)
            where T : EventArgs
        {
            UnsafeFireInParallel(del, new Object[] { sender, t });
        }

        public static void FireInParallel(GenericEventHandler del)
        {
            UnsafeFireInParallel(del, new Object[0]);
        }

        public static void FireInParallel<T>(GenericEventHandler<T> del, T t)
        {
            UnsafeFireInParallel(del, new Object[] { t });
        }

        public static void FireInParallel<T, TU>(GenericEventHandler<T, TU> del, T t, TU u)
        {
            UnsafeFireInParallel(del, new Object[] { t, u });
        }

        public static void FireInParallel<T, TU, TV>(GenericEventHandler<T, TU, TV> del, T t, TU u, TV v)
        {
            UnsafeFireInParallel(del, new Object[] { t, u, v });
        }

        public static void FireInParallel<T, TU, TV, TW>(GenericEventHandler<T, TU, TV, TW> del, T t, TU u, TV v, TW w)
        {
            UnsafeFireInParallel(del, new Object[] { t, u, v, w });
        }

        public static void FireInParallel<T, TU, TV, TW, TX>(GenericEventHandler<T, TU, TV, TW, TX> del, T t, TU u, TV v, TW w, TX x)
        {
            UnsafeFireInParallel(del, new Object[] { t, u, v, w, x });
        }

        public static void FireInParallel<T, TU, TV, TW, TX, TY>(GenericEventHandler<T, TU, TV, TW, TX, TY> del, T t, TU u, TV v, TW w, TX x, TY y)
        {
            UnsafeFireInParallel(del, new Object[] { t, u, v, w, x, y });
        }

        public static void FireInParallel<T, TU, TV, TW, TX, TY, TZ>(
            GenericEventHandler<T, TU, TV, TW, TX, TY, TZ> del, T t, 
            TU u, TV v, TW w, TX x, TY y, TZ z)
        {
            UnsafeFireInParallel(del, new Object[] { t, u, v, w, x, y, z });
        }

        /// <summary>
        /// Returns without waiting, so a subscriber may still be running, or not yet started, when
        /// this call comes back.
        /// </summary>
        public static void FireAsync(EventHandler del, Object sender, EventArgs e)
        {
            UnsafeFireAsync(del, new Object[] { sender, e });
        }

        public static void FireAsync<T>(EventHandler<T> del, Object sender, T t)
            where T : EventArgs
        {
            UnsafeFireAsync(del, new Object[] { sender, t });
        }

        public static void FireAsync(GenericEventHandler del)
        {
            UnsafeFireAsync(del, new Object[0]);
        }

        public static void FireAsync<T>(GenericEventHandler<T> del, T t)
        {
            UnsafeFireAsync(del, new Object[] { t });
        }

        public static void FireAsync<T, TU>(GenericEventHandler<T, TU> del, T t, TU u)
        {
            UnsafeFireAsync(del, new Object[] { t, u });
        }

        public static void FireAsync<T, TU, TV>(GenericEventHandler<T, TU, TV> del, T t, TU u, TV v)
        {
            UnsafeFireAsync(del, new Object[] { t, u, v });
        }

        public static void FireAsync<T, TU, TV, TW>(GenericEventHandler<T, TU, TV, TW> del, T t, TU u, TV v, TW w)
        {
            UnsafeFireAsync(del, new Object[] { t, u, v, w });
        }

        public static void FireAsync<T, TU, TV, TW, TX>(GenericEventHandler<T, TU, TV, TW, TX> del, T t, TU u, TV v, TW w, TX x)
        {
            UnsafeFireAsync(del, new Object[] { t, u, v, w, x });
        }

        public static void FireAsync<T, TU, TV, TW, TX, TY>(GenericEventHandler<T, TU, TV, TW, TX, TY> del, T t, TU u, TV v, TW w, TX x, TY y)
        {
            UnsafeFireAsync(del, new Object[] { t, u, v, w, x, y });
        }

        public static void FireAsync<T, TU, TV, TW, TX, TY, TZ>(
            GenericEventHandler<T, TU, TV, TW, TX, TY, TZ> del, T t, 
            TU u, TV v, TW w, TX x, TY y, TZ z)
        {
            UnsafeFireAsync(del, new Object[] { t, u, v, w, x, y, z });
        }
    }
}
