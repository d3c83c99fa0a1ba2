namespace Chanalyzer.Infrastructure
{
    /// <summary>
    /// Implemented by the program's bootstrapper; its assembly is the one that holds the Chanalyzer
    /// infrastructure parts (OptInStateSynchronizer), which the bootstrapper adds to its MEF catalog.
    /// </summary>
    public interface IChanalyzerBootstrapper
    {
    }
}
