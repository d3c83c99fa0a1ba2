using System.Collections.Generic;
using System.Linq;
using RalnoVan.InterfererIdentifier;
using RalnoVan.InterfererIdentifier.Model;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The interferer identifier data model (051) keeps the user's and the application's identifiers
	/// apart: the same name may stand once per creator, and a lookup finds only its creator's one.
	/// </summary>
	public class InterfererIdentifierDataModelTests
	{
		/// <summary>A store held in a list, as a test hands it identifiers.</summary>
		class ListStore : IInterfererIdentifierDataStore
		{
			public readonly List<IInterfererIdentifier> Items = new List<IInterfererIdentifier>();
			public string ItsDataPath { get; set; }
			public int AddSample(IInterfererIdentifierSample sample) => 0;
			public long AddInterfererIdentifier(IInterfererIdentifier identifier) { Items.Add(identifier); return Items.Count; }
			public IList<IInterfererCategory> GetAllCategories() => new List<IInterfererCategory> { new InterfererCategory(1) { ItsName = "c1", ItsUserVisibleFlag = true } };
			public IList<IInterfererIdentifier> GetAllInterfererIdentifiers() => Items.ToList();
			public IInterfererIdentifier GetInterfererIdentifier(long id) => Items.FirstOrDefault(i => i.ItsId == id);
			public IInterfererIdentifier GetInterfererIdentifierByName(string identifierName) => Items.FirstOrDefault(i => i.ItsName == identifierName);
			public void OpenDataStore(string path) { }
			public void RemoveInterfererIdentifier(IInterfererIdentifier identifier) => Items.Remove(identifier);
			public long UpdateInterfererIdentifier(IInterfererIdentifier identifier) => identifier.ItsId ?? 0;
		}

		[Fact]
		public void SameNameStandsOncePerCreator()
		{
			var store = new ListStore();
			var model = new InterfererIdentifierDataModel(store);

			model.SaveInterfererIdentifier(new RalnoVan.InterfererIdentifier.InterfererIdentifier { ItsName = "Oven", ItsUserDefinedFlag = true });
			model.SaveInterfererIdentifier(new RalnoVan.InterfererIdentifier.InterfererIdentifier { ItsName = "Oven", ItsUserDefinedFlag = false });
			model.SaveInterfererIdentifier(new RalnoVan.InterfererIdentifier.InterfererIdentifier { ItsName = "Oven", ItsUserDefinedFlag = true, ItsScaleMhz = 2f });

			Assert.Equal(2, store.Items.Count);
			var user = model.GetInterfererIdentifierByName("Oven", InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum.User);
			Assert.True(user.ItsUserDefinedFlag);
			Assert.Equal(2f, user.ItsScaleMhz);
			Assert.Single(model.GetAllInterfererIdentifiers(InterfererIdentifierDataModel.InterfererIdentifierCreatorEnum.Application));
			Assert.Equal("c1", InterfererIdentifierDataModel.ItsInterfererCategories.Single().ItsName);
		}
	}
}
