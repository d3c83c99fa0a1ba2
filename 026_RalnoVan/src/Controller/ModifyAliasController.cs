/*
 * Opens the alias dialog for a Wi-Fi table row and broadcasts the result through the event
 * aggregator. The constructor subscribes the shared form to color scheme changes, and ModifyAlias
 * fills the form from the row, shows it modally, then publishes an alias change keyed by the row's
 * radio MAC value.
 */
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.View;
using RalnoVan.WiFi.Events;

namespace RalnoVan.Controller
{
    public class ModifyAliasController
    {
        private readonly IEventAggregator _ea;
        private readonly ModifyAliasForm _modifyAliasForm;
        public ModifyAliasController(IEventAggregator ea, ModifyAliasForm modifyAliasForm)
        {
            _ea = ea;
            _modifyAliasForm = modifyAliasForm;

            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _ea.GetEvent<ColorSchemeChangedEvent>().Subscribe(colorScheme_ColorSchemeChanged);
        }
        private void colorScheme_ColorSchemeChanged(System.EventArgs e)
        {
            _modifyAliasForm.ResetColorScheme();
        }

        public void ModifyAlias(WifiTableRow row)
        {
            _modifyAliasForm.SetFormValues(row);
            _modifyAliasForm.ShowDialog();

            // Nothing is published when the form leaves ItsAlias null once the dialog closes.
            if (_modifyAliasForm.ItsAlias != null)
            _ea.GetEvent<AliasModifiedEvent>().Publish(new AliasModifiedEventArgs(row.ItsRadioMacUlong, _modifyAliasForm.ItsAlias));
        }
    }
}
