using System;
using System.IO;
using System.Threading;
using RalnoVan.HTML;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class HtmlDownloadTests
	{
		/// <summary>
		/// The older HTML part's download (026 RalnoVan.HTML.Download): the remote file (here a file on this
		/// machine, by its URI) is copied into the local file on a background worker.
		/// </summary>
		[Fact]
		public void RemoteFileIsCopiedIntoTheLocalFile()
		{
			string remote = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
			string local = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
			File.WriteAllText(remote, "<rss><channel><title>news</title></channel></rss>");
			try
			{
				Download.UpdateFile(local, new Uri(remote).AbsoluteUri);

				string copied = null;
				for (int i = 0; i < 200 && copied == null; i++)
				{
					try
					{
						if (File.Exists(local) && new FileInfo(local).Length > 0)
							copied = File.ReadAllText(local);
					}
					catch (IOException)
					{
						// still being written
					}
					if (copied == null)
						Thread.Sleep(50);
				}
				Assert.Equal(File.ReadAllText(remote), copied);
			}
			finally
			{
				File.Delete(remote);
				File.Delete(local);
			}
		}
	}
}
