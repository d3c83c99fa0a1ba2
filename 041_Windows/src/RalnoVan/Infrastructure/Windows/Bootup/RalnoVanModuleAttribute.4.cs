/*
 * Declares a class-only, single-use attribute that inherits Prism's MEF module export behavior
 * unchanged.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class RalnoVanModuleAttribute : ModuleExportAttribute
	{
	}
}
