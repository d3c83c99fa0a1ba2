using System.Collections.Generic;
using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// The interferer categories known to the program: those the data model read from its store.
    /// </summary>
    public static class InterfererCategories
    {
        public static IEnumerable<IInterfererCategory> ItsCategories
        {
            get { return InterfererIdentifierDataModel.ItsInterfererCategories; }
        }
    }
}
