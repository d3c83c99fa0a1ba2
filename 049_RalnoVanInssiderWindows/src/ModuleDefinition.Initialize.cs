namespace RalnoVan.Inssider.Windows
{
    public abstract partial class ModuleDefinition
    {
        /// <summary>
        /// Called by the module initializer once the imports are satisfied. The program's sign-in
        /// gate has run before its bootstrapper, so the module composes its UI straight away.
        /// </summary>
        public void Initialize()
        {
            ComposeUI();
        }
    }
}
