/*
 * A Freezable holding one object-valued dependency property, so a binding set on Forwarder can
 * pass a value to elements that cannot reach the data context.
 */
using System.Windows;

namespace RalnoVan.Infrastructure.Windows.UI
{
	public class DataBindingForwarder : Freezable
	{
		public static readonly DependencyProperty ForwarderProperty = DependencyProperty.Register(StringLookup.Get(21282), typeof(object), typeof(DataBindingForwarder), new PropertyMetadata(null));

		public object Forwarder
		{
			get
			{
				return GetValue(ForwarderProperty);
			}
			set
			{
				SetValue(ForwarderProperty, value);
			}
		}

		/// <summary>
		/// Freezable calls this when it clones or freezes copies.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new DataBindingForwarder();
		}
	}
}
