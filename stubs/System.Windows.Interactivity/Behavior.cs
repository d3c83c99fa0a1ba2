// Stand-in for System.Windows.Interactivity (not served by any registry here): behaviours attached to and detached from an element.
using System;
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Logic added to an element: Attach sets AssociatedObject and calls OnAttached; Detach calls
    /// OnDetaching and clears it.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to an element.");
            }

            var element = dependencyObject as T;
            if (element == null)
            {
                throw new InvalidOperationException("The behavior cannot be attached to an element of type " + dependencyObject?.GetType().Name + ".");
            }

            AssociatedObject = element;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
