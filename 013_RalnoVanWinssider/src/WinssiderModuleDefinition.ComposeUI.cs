namespace RalnoVan.Winssider
{
    public partial class WinssiderModuleDefinition
    {
        /// <summary>
        /// Runs from Initialize only for a verified licence: Winssider's views go into the shell.
        /// </summary>
        protected override void ComposeUI()
        {
            _uiComposer.Compose();
        }
    }
}
