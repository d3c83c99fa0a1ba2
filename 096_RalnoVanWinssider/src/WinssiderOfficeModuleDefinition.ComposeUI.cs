namespace RalnoVan.Winssider
{
    internal sealed partial class WinssiderOfficeModuleDefinition
    {
        /// <summary>
        /// Runs from Initialize only for a verified licence: the Office edition's views go into the shell.
        /// </summary>
        protected override void ComposeUI()
        {
            _itsUIComposer.Compose();
        }
    }
}
