using System.Collections.Generic;

namespace RalnoVan.WiFi.Events
{
    public partial class NewAliasCollectionEventArgs
    {
        public NewAliasCollectionEventArgs(Dictionary<ulong, string> aliasCollection)
        {
            ItsAliasCollection = aliasCollection;
        }
    }
}
