using System;
using System.Reflection;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Holds a delegate either strongly (keep alive) or weakly, so a weakly held subscriber can still
    /// be collected; Target is null once it has been.
    /// </summary>
    public class DelegateReference : IDelegateReference
    {
        private readonly Delegate _delegate;
        private readonly WeakReference _weakTarget;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate target, bool keepReferenceAlive)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // A static method has no instance to lose, so it is always held as it is.
            if (keepReferenceAlive || target.Target == null)
            {
                _delegate = target;
            }
            else
            {
                _weakTarget = new WeakReference(target.Target);
                _method = target.Method;
                _delegateType = target.GetType();
            }
        }

        public Delegate Target
        {
            get
            {
                if (_delegate != null)
                    return _delegate;

                object target = _weakTarget.Target;
                return target == null ? null : Delegate.CreateDelegate(_delegateType, target, _method);
            }
        }
    }
}
