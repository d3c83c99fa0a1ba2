using System;
using System.Linq.Expressions;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	/// <summary>
	/// The name of a property, taken from an expression, for binding by name.
	/// </summary>
	public static class PropertyNameExtensions
	{
		public static string GetPropertyName<T, TProperty>(this T source, Expression<Func<TProperty>> property)
		{
			return ((MemberExpression)property.Body).Member.Name;
		}

		public static string GetPropertyName<T, TProperty>(this T source, Expression<Func<T, TProperty>> property)
		{
			return ((MemberExpression)property.Body).Member.Name;
		}
	}
}
