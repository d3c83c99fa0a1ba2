/*
 * Pairs a check on a file's full path with the handling of that file.
 */
namespace RalnoVan.Infrastructure.Windows.Interfaces
{
	public interface IFileDropHandler
	{
		bool CanHandleFile(string fullpath);
		void HandleFile(string fullpath);
	}
}
