/*
 * Declares storage for interferer identifiers and their samples. It can open a store at a path,
 * list categories and identifiers, look one up by id or name, and add, update or remove
 * identifiers. Adding or updating an identifier returns a long, while AddSample returns an int.
 */
using RalnoVan.Model.Interface;
using System.Collections.Generic;

namespace RalnoVan.InterfererIdentifier.Model
{
  public interface IInterfererIdentifierDataStore
  {
    string ItsDataPath { get; set; }

    int AddSample(IInterfererIdentifierSample sample);

    long AddInterfererIdentifier(IInterfererIdentifier identifier);

    IList<IInterfererCategory> GetAllCategories();

    IList<IInterfererIdentifier> GetAllInterfererIdentifiers();

    IInterfererIdentifier GetInterfererIdentifier(long id);

    IInterfererIdentifier GetInterfererIdentifierByName(string identifierName);

    void OpenDataStore(string path);

    void RemoveInterfererIdentifier(IInterfererIdentifier identifier);

    long UpdateInterfererIdentifier(IInterfererIdentifier identifier);
  }
}
