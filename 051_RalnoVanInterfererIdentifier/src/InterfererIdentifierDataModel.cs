using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// Keeps the interferer identifiers of one data store, split by creator: the user's own
    /// (ItsUserDefinedFlag set) and the application's. Names are unique within one creator.
    /// </summary>
    public class InterfererIdentifierDataModel : IInterfererIdentifierDataModel
    {
        /// <summary>
        /// Who made an identifier.
        /// </summary>
        public enum InterfererIdentifierCreatorEnum
        {
            User,
            Application
        }

        private static readonly List<IInterfererCategory> itsInterfererCategories = new List<IInterfererCategory>();

        private readonly IInterfererIdentifierDataStore itsDataStore;

        /// <summary>
        /// The categories of the last data store a model was made over, in the store's order.
        /// </summary>
        public static IEnumerable<IInterfererCategory> ItsInterfererCategories
        {
            get
            {
                lock (itsInterfererCategories)
                {
                    return itsInterfererCategories.ToList();
                }
            }
        }

        public InterfererIdentifierDataModel([Ninject.Named("Interferer")] IInterfererIdentifierDataStore dataStore)
        {
            if (dataStore == null)
            {
                throw new ArgumentNullException("dataStore");
            }

            itsDataStore = dataStore;
            lock (itsInterfererCategories)
            {
                itsInterfererCategories.Clear();
                itsInterfererCategories.AddRange(dataStore.GetAllCategories() ?? new List<IInterfererCategory>());
            }
        }

        public IList<IInterfererIdentifier> GetAllInterfererIdentifiers(InterfererIdentifierCreatorEnum creatorEnum)
        {
            return (itsDataStore.GetAllInterfererIdentifiers() ?? new List<IInterfererIdentifier>())
                .Where(identifier => IsOf(identifier, creatorEnum)).ToList();
        }

        public IInterfererIdentifier GetInterfererIdentifierByName(string identifierName, InterfererIdentifierCreatorEnum creatorEnum)
        {
            return GetAllInterfererIdentifiers(creatorEnum).FirstOrDefault(identifier => identifier.ItsName == identifierName);
        }

        public void RemoveInterfererIdentifier(int identifierId)
        {
            var identifier = itsDataStore.GetInterfererIdentifier(identifierId);
            if (identifier != null)
            {
                itsDataStore.RemoveInterfererIdentifier(identifier);
            }
        }

        /// <summary>
        /// Adds an identifier without an id; one with an id (or whose name its creator already
        /// holds) is updated instead.
        /// </summary>
        public void SaveInterfererIdentifier(IInterfererIdentifier identifier)
        {
            var creatorEnum = CreatorOf(identifier);
            if (identifier.ItsId != null || GetInterfererIdentifierByName(identifier.ItsName, creatorEnum) != null)
            {
                UpdateInterfererIdentifier(identifier, creatorEnum);
                return;
            }

            itsDataStore.AddInterfererIdentifier(identifier);
        }

        public IInterfererIdentifier UpdateInterfererIdentifier(IInterfererIdentifier toUpdate)
        {
            return UpdateInterfererIdentifier(toUpdate, CreatorOf(toUpdate));
        }

        /// <summary>
        /// Updates the identifier and hands back the stored copy; an identifier without an id takes
        /// the place of the one of the same name and creator. Null when the store holds no match.
        /// </summary>
        public IInterfererIdentifier UpdateInterfererIdentifier(IInterfererIdentifier toUpdate, InterfererIdentifierCreatorEnum creatorEnum)
        {
            long? id = toUpdate.ItsId;
            if (id == null)
            {
                var stored = GetInterfererIdentifierByName(toUpdate.ItsName, creatorEnum);
                if (stored == null || stored.ItsId == null)
                {
                    return null;
                }

                itsDataStore.RemoveInterfererIdentifier(stored);
                itsDataStore.AddInterfererIdentifier(toUpdate);
                return GetInterfererIdentifierByName(toUpdate.ItsName, creatorEnum);
            }

            itsDataStore.UpdateInterfererIdentifier(toUpdate);
            return itsDataStore.GetInterfererIdentifier((long)id);
        }

        private static InterfererIdentifierCreatorEnum CreatorOf(IInterfererIdentifier identifier)
        {
            return identifier.ItsUserDefinedFlag ? InterfererIdentifierCreatorEnum.User : InterfererIdentifierCreatorEnum.Application;
        }

        private static bool IsOf(IInterfererIdentifier identifier, InterfererIdentifierCreatorEnum creatorEnum)
        {
            return identifier != null && CreatorOf(identifier) == creatorEnum;
        }
    }
}
