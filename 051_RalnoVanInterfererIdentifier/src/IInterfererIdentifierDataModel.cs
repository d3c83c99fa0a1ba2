/*
 * Contract for storing, listing, looking up, updating and deleting interferer identifiers;
 * listing, name lookup and one update overload take a creator value nested in the
 * InterfererIdentifierDataModel class.
 */
using System.Collections.Generic;
using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier;

public interface IInterfererIdentifierDataModel
{
    IList<IInterfererIdentifier> GetAllInterfererIdentifiers(InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum creatorEnum);

    IInterfererIdentifier GetInterfererIdentifierByName(string identifierName, InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum creatorEnum);

    /// <summary>
    /// Removal goes by integer id, while saving and updating take the whole identifier object.
    /// </summary>
    void RemoveInterfererIdentifier(int identifierId);

    void SaveInterfererIdentifier(IInterfererIdentifier identifier);

    IInterfererIdentifier UpdateInterfererIdentifier(IInterfererIdentifier toUpdate);

    IInterfererIdentifier UpdateInterfererIdentifier(IInterfererIdentifier toUpdate, InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum creatorEnum);
}
