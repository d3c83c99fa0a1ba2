using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Tonic.Common.Events;

namespace RalnoVan.Inssider.Services
{
	// Holders called by RecentCaptureFileProvider: each does the one call it stands for on the
	// real class its caller passes or expects.

	/// <summary>Builds the regular expression for a pattern.</summary>
	internal static class cr
	{
		internal static Regex agv(string pattern)
		{
			return new Regex(pattern);
		}
	}

	/// <summary>Tests a name against a regular expression.</summary>
	internal static class cs
	{
		internal static bool agx(Regex regex, string input)
		{
			return regex.IsMatch(input);
		}
	}

	/// <summary>Joins a file name and a suffix.</summary>
	internal static class ct
	{
		internal static string agz(string fileName, string suffix)
		{
			return string.Concat(fileName, suffix);
		}
	}

	/// <summary>Text of an exception for the log.</summary>
	internal static class dc
	{
		internal static object ahr(Exception ex)
		{
			return ex.Message;
		}
	}

	/// <summary>Writes an error with its arguments to the trace log.</summary>
	internal static class dd
	{
		internal static void aht(string format, object[] args)
		{
			Trace.TraceError(format, args);
		}
	}

	/// <summary>Nothing or blank.</summary>
	internal static class ck
	{
		internal static bool agh(string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}

	/// <summary>Extension of a file name.</summary>
	internal static class dr
	{
		internal static string ait(string fileName)
		{
			return Path.GetExtension(fileName);
		}
	}

	/// <summary>Lower-case form of a text.</summary>
	internal static class ds
	{
		internal static string aiv(string value)
		{
			return value.ToLowerInvariant();
		}
	}

	/// <summary>Equality of two texts.</summary>
	internal static class dt
	{
		internal static bool aix(string first, string second)
		{
			return string.Equals(first, second);
		}
	}

	/// <summary>Hands an archive to the zip handler.</summary>
	internal static class du
	{
		internal static void aiz(IZipFileHandlerService zipFileHandlerService, string filePath)
		{
			zipFileHandlerService.ParseFileWithExtensionTonic(filePath);
		}
	}

	/// <summary>Whether a parse request came from a .tonic archive.</summary>
	internal static class ch
	{
		internal static bool agb(CaptureFileParseRequestEventArgs args)
		{
			return args.IsTonicFile;
		}
	}

	/// <summary>The .tonic archive of a parse request.</summary>
	internal static class ci
	{
		internal static string agd(CaptureFileParseRequestEventArgs args)
		{
			return args.TonicFilePath;
		}
	}

	/// <summary>The spectrum capture of a parse request.</summary>
	internal static class cj
	{
		internal static string agf(CaptureFileParseRequestEventArgs args)
		{
			return args.SpectrumCapturePath;
		}
	}

	/// <summary>The 802.11 capture of a parse request.</summary>
	internal static class cl
	{
		internal static string agj(CaptureFileParseRequestEventArgs args)
		{
			return args.Dot11CapturePath;
		}
	}
}
