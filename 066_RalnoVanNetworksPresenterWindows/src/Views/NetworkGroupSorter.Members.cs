using System.Collections;
using System.ComponentModel;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	public partial class NetworkGroupSorter
	{
		public NetworkGroupSorter(string propertyName, ListSortDirection sortDirection)
		{
			_propertyName = propertyName;
			_sortDirection = sortDirection;
		}

		/// <summary>
		/// Compares the named property of two rows; a row without a value sorts first when
		/// ascending. The property is looked up once, on the first row's type.
		/// </summary>
		public int Compare(object x, object y)
		{
			int result = Comparer.Default.Compare(GetValue(x), GetValue(y));
			return _sortDirection == ListSortDirection.Descending ? -result : result;
		}

		private object GetValue(object item)
		{
			if (item == null)
			{
				return null;
			}
			if (_propertyInfo == null)
			{
				_propertyInfo = item.GetType().GetProperty(_propertyName);
			}
			return _propertyInfo == null ? null : _propertyInfo.GetValue(item, null);
		}
	}
}
