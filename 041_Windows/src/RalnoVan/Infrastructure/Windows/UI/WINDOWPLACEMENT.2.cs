/*
 * Mirrors the Win32 WINDOWPLACEMENT struct, and its sequential layout keeps the field order the
 * native code expects when marshalled.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.Infrastructure.Windows.UI
{

	[StructLayout(LayoutKind.Sequential)]
	[System.Serializable]
	public struct WINDOWPLACEMENT
	{
		public int length;
		public int flags;
		public int showCmd;
		public POINT minPosition;
		public POINT maxPosition;
		public RECT normalPosition;
	}
}
