// Stand-in for Ninject (not served by any registry here): IInitializable, whose Initialize the kernel calls once an instance is built.
namespace Ninject
{
    /// <summary>
    /// A class that finishes setting itself up after the kernel has built it (and, for a singleton,
    /// remembered it, so Initialize may resolve classes that take the instance itself).
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }
}
