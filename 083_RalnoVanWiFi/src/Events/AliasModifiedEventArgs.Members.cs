namespace RalnoVan.WiFi.Events
{
    public partial class AliasModifiedEventArgs
    {
        public AliasModifiedEventArgs(ulong radioMacUlong, string alias)
        {
            ItsRadioMacUlong = radioMacUlong;
            ItsAlias = alias;
        }
    }
}
