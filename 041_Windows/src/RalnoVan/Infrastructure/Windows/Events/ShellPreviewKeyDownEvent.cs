/*
 * Key-down event payload, with owner ids handed out from one shared counter.
 */
using System.Windows.Input;

using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Windows.Events
{
	public class ShellPreviewKeyDownEvent : BaseEvent<KeyEventArgs>
	{
		private static int s_NextOwnderId = 0;

		/// <summary>
		/// Each read returns the counter and then increments it, giving 0, 1, 2 and so on.
		/// </summary>
		public int ItsNextOwnerId { get { return s_NextOwnderId++; } }
		public int ItsOwner { get; set; }

		public static int NoOwner = -1;
	}
}
