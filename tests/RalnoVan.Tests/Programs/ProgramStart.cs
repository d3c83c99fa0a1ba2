using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;
using System.Reflection;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// A WPF program's catalog as Mono can read it: Mono has no WPF, and an assembly catalog over an assembly that holds
	/// WPF types cannot list its parts here. Each assembly catalog the program's bootstrapper added is replaced by the parts
	/// of that assembly whose types and imports load; a contract's parts may be swapped for a window-less half.
	/// </summary>
	internal static class ProgramStart
	{
		/// <summary>
		/// The catalogs of a program's bootstrapper behind its gate: its exe, then the library (041's
		/// typeof(Bootstrapper).Assembly), as far as Mono reads them.
		/// </summary>
		public static AggregateCatalog Catalog(Assembly exe)
		{
			var catalog = new AggregateCatalog();
			catalog.AddAssemblyOnce(exe);
			catalog.AddAssemblyOnce(typeof(Bootstrapper).Assembly);
			AvoidWpf(catalog);
			return catalog;
		}

		public static void AvoidWpf(AggregateCatalog aggregateCatalog)
		{
			foreach (var catalog in aggregateCatalog.Catalogs.OfType<AssemblyCatalog>().ToList())
			{
				aggregateCatalog.Catalogs.Remove(catalog);
				aggregateCatalog.Catalogs.Add(new TypeCatalog(LoadableParts(catalog.Assembly)));
			}
		}

		/// <summary>
		/// Leaves out the parts that export the contract of <paramref name="contract"/> and puts <paramref name="standIn"/>
		/// in their place.
		/// </summary>
		public static void Swap(AggregateCatalog aggregateCatalog, Type contract, Type standIn)
		{
			LeaveOut(aggregateCatalog, contract);
			aggregateCatalog.Catalogs.Add(new TypeCatalog(standIn));
		}

		/// <summary>
		/// Leaves out the parts that export the contract of <paramref name="contract"/> (a value composed by hand takes
		/// their place).
		/// </summary>
		public static void LeaveOut(AggregateCatalog aggregateCatalog, Type contract)
		{
			string contractName = AttributedModelServices.GetContractName(contract);
			foreach (var catalog in aggregateCatalog.Catalogs.ToList())
			{
				aggregateCatalog.Catalogs.Remove(catalog);
				aggregateCatalog.Catalogs.Add(catalog.Filter(part => part.ExportDefinitions.All(export => export.ContractName != contractName)));
			}
		}

		/// <summary>
		/// What the program's module imports as <typeparamref name="T"/>, made by the program's container as it makes it for
		/// the module: by the module's own import in the catalog (the module itself is not made here, its loggers hook the
		/// WPF application), so a module that does not import it gives nothing.
		/// </summary>
		public static T ModuleImport<T>(ComposablePartCatalog catalog, ExportProvider container, Type module)
		{
			ImportDefinition import = catalog.Parts.Single(part => ReflectionModelServices.GetPartType(part).Value == module).ImportDefinitions
				.Single(definition => definition.ContractName == AttributedModelServices.GetContractName(typeof(T)));
			return (T)container.GetExports(import).Single().Value;
		}

		private static IEnumerable<Type> LoadableParts(Assembly assembly)
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			return types.Where(type => type != null && Loads(type));
		}

		/// <summary>
		/// A type exported as a whole whose exports and imports Mono can read. Nothing else of the assembly is looked at,
		/// so no other type is loaded (Mono keeps a type that failed to load failed for the rest of the run).
		/// </summary>
		private static bool Loads(Type type)
		{
			try
			{
				if (!type.IsDefined(typeof(ExportAttribute), false) && !type.IsDefined(typeof(InheritedExportAttribute), true))
					return false;
				var part = AttributedModelServices.CreatePartDefinition(type, null);
				return part.ExportDefinitions.Any() && part.ImportDefinitions.All(import => import.ContractName != null);
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
