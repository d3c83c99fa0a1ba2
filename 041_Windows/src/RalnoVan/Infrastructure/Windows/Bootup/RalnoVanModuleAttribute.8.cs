/*
 * Marks a class as a Prism MEF module export, passing the given module type straight to the base
 * attribute.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;

using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace RalnoVan.Infrastructure.Windows.Bootup {
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class RalnoVanModuleAttribute : ModuleExportAttribute {
		public RalnoVanModuleAttribute(Type moduleType)
			: base(moduleType) {
		}
	}
}
