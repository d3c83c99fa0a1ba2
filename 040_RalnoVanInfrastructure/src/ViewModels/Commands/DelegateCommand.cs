using System;

namespace RalnoVan.Infrastructure.ViewModels.Commands
{
    /// <summary>
    /// The view-model command name for the command that wraps an action; the work is done by
    /// RalnoVan.Inssider.DelegateCommand.
    /// </summary>
    public class DelegateCommand : RalnoVan.Inssider.DelegateCommand
    {
        public DelegateCommand(Action execute) : base(execute)
        {
        }
    }
}
