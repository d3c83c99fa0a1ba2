using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	public partial class TimeGraphViewModel
	{
		/// <summary>
		/// A copy of a collection that the scan threads change while it is read: the copy is
		/// tried again when the collection changed under it, up to the given number of tries; the
		/// last failure is passed on.
		/// </summary>
		private static List<T> SafeToList<T>(IEnumerable<T> collection, int tries)
		{
			for (var attempt = 1; ; attempt++)
			{
				try
				{
					return collection.ToList();
				}
				catch (Exception exception) when ((exception is InvalidOperationException || exception is ArgumentException) && attempt < tries)
				{
				}
			}
		}
	}
}
