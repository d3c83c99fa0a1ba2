/*
 * An IComparer set up with a property name and a ListSortDirection, plus a PropertyInfo field
 * that, unlike those two, can be reassigned.
 */
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	public partial class NetworkGroupSorter : IComparer
	{
		private readonly string _propertyName;
		private readonly ListSortDirection _sortDirection;
		private PropertyInfo _propertyInfo;
	}
}
