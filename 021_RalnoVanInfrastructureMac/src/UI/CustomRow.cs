/*
 * Part of a table row view that stores its row index and a row color provider.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using RalnoVan.Infrastructure.Mac.Interfaces;

namespace RalnoVan.Infrastructure.Mac.UI
{
	public partial class CustomRow : NSTableRowView
	{
		private readonly int _row;
        private readonly IRowColorProvider _rowColorProvider;
	}
}
