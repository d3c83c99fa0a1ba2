namespace RalnoVan.Infrastructure.Windows.Bootup
{
    using System.Windows;

    /// <summary>
    /// The main window's start placement, as the Bootstrapper restores it: size, topmost, maximized and
    /// resizable from the application's resources; the window centred on the primary work area.
    /// </summary>
    public abstract partial class ApplicationInformationBase
    {
        public virtual bool ShellTopmost => GetTopmostState();
        public virtual double ShellWidth => GetDefaultWidth();
        public virtual double ShellHeight => GetDefaultHeight();
        public virtual double ShellLeft => (SystemParameters.WorkArea.Width - ShellWidth) / 2;
        public virtual double ShellTop => (SystemParameters.WorkArea.Height - ShellHeight) / 2;
        public virtual bool ShellStartMaximized => GetDefaultMaximized();
        public virtual bool ShellResizeMode => GetCanResize();

        /// <summary>
        /// Called by the shell once its imports are set; the base reads its values from the resources
        /// when asked and has nothing to prepare.
        /// </summary>
        public virtual void InitializeInformation()
        {
        }
    }
}
