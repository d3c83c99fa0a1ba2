namespace RalnoVan.Infrastructure.Mac.Interfaces
{
	/// <summary>
	/// A module of a Mac program, found by MEF through this contract; the bootstrapper registers
	/// each module's assembly.
	/// </summary>
	public interface IModuleDefinition
	{
		void Initialize();
	}
}
