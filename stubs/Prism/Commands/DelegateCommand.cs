// Stand-in for Prism 4 (not served by any registry here): commands that call delegates.
using System;
using System.Threading;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>A command without a parameter: runs <c>executeMethod</c> when <c>canExecuteMethod</c> allows it.</summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(executeMethod == null ? "executeMethod" : "canExecuteMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute()
        {
            return canExecuteMethod();
        }

        public void Execute()
        {
            executeMethod();
        }

        /// <summary>Tells the bound controls to ask <see cref="CanExecute()"/> again (on the thread that made the command).</summary>
        public void RaiseCanExecuteChanged()
        {
            CommandEvents.Raise(this, CanExecuteChanged, context);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute();
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }
    }

    /// <summary>A command whose parameter is handed to the delegates as a <typeparamref name="T"/>.</summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
                throw new ArgumentNullException(executeMethod == null ? "executeMethod" : "canExecuteMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter)
        {
            return canExecuteMethod(parameter);
        }

        public void Execute(T parameter)
        {
            executeMethod(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CommandEvents.Raise(this, CanExecuteChanged, context);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(Cast(parameter));
        }

        void ICommand.Execute(object parameter)
        {
            Execute(Cast(parameter));
        }

        // A null from a binding becomes default(T), so value types such as bool take it too.
        private static T Cast(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }

    internal static class CommandEvents
    {
        /// <summary>Raises the event at once on the creating thread, otherwise posts it to that thread's context.</summary>
        internal static void Raise(object sender, EventHandler handler, SynchronizationContext context)
        {
            if (handler == null)
                return;
            if (context == null || context == SynchronizationContext.Current)
                handler(sender, EventArgs.Empty);
            else
                context.Post(state => handler(sender, EventArgs.Empty), null);
        }
    }
}
