using System;

namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// The infrastructure name for the command that wraps an action; the work is done by
    /// RalnoVan.Inssider.DelegateCommand.
    /// </summary>
    public class DelegateCommand : RalnoVan.Inssider.DelegateCommand
    {
        public DelegateCommand(Action execute) : base(execute)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }
    }

    /// <summary>
    /// The infrastructure name for the command that wraps an action taking a T; the work is done by
    /// RalnoVan.Inssider.DelegateCommand&lt;T&gt;.
    /// </summary>
    public class DelegateCommand<T> : RalnoVan.Inssider.DelegateCommand<T>
    {
        public DelegateCommand(Action<T> execute) : base(execute)
        {
        }

        public DelegateCommand(Action<T> execute, Predicate<T> canExecute) : base(execute, canExecute)
        {
        }
    }
}
