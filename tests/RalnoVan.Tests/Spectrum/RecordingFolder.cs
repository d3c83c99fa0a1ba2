using System;
using System.IO;
using System.Linq;
using RalnoVan.Tonic.Common.Resources;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// Runs alone: a recording (076 WsxDataModel) that is disposed empties the one temporary folder that every
	/// recording of the process writes its live database in.
	/// </summary>
	[CollectionDefinition(RecordingFolder.Collection, DisableParallelization = true)]
	public class RecordingFolderCollection
	{
	}

	/// <summary>
	/// The recordings' temporary folder (076 CaptureMagicStrings: a WsxDataModel's live database, a .tonic's
	/// extracted files); a test that makes a recording takes the folder away again if it was not there before, and
	/// the program's temporary folder above it when that is left empty.
	/// </summary>
	internal sealed class RecordingFolder : IDisposable
	{
		public const string Collection = "Recordings' temporary folder";

		private static readonly string Root = Path.GetDirectoryName(CaptureMagicStrings.CaptureFilePath.TemporaryWsxFolderPath);

		private static readonly string ProgramRoot = Path.GetDirectoryName(Root);

		private readonly bool _existed = Directory.Exists(Root);

		private readonly bool _programRootExisted = Directory.Exists(ProgramRoot);

		public void Dispose()
		{
			if (!_existed && Directory.Exists(Root))
			{
				Directory.Delete(Root, true);
			}
			if (!_programRootExisted && Directory.Exists(ProgramRoot) && !Directory.EnumerateFileSystemEntries(ProgramRoot).Any())
			{
				Directory.Delete(ProgramRoot);
			}
		}
	}
}
