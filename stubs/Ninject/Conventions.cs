// Stand-in for Ninject.Extensions.Conventions (not served by any registry here): the project imports the
// namespace but calls nothing in it, so it holds no public member.
namespace Ninject.Extensions.Conventions
{
    internal static class ConventionsNamespace
    {
    }
}
