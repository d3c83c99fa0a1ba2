using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xunit;

namespace RalnoVan.Tests.Infrastructure
{
	/// <summary>
	/// The exact-type binder (global ReflectionBinder): a field is bound by the type of the value it is
	/// to take, a property by its return type.
	/// </summary>
	public class ReflectionBinderTests
	{
		[Fact]
		public void FieldAndPropertyAreBoundByTheirOwnType()
		{
			var binder = new ReflectionBinder();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

			FieldInfo field = binder.BindToField(flags, typeof(ValueTuple<int, string>).GetFields(), "five", CultureInfo.InvariantCulture);
			PropertyInfo property = binder.SelectProperty(flags, typeof(KeyValuePair<int, string>).GetProperties(), typeof(string), Type.EmptyTypes, null);

			Assert.Equal("Item2", field?.Name);
			Assert.Equal("Value", property?.Name);
		}

		[Fact]
		public void AMethodIsBoundForANullArgument()
		{
			object[] args = { null };
			object state;
			MethodBase method = new ReflectionBinder().BindToMethod(BindingFlags.Public | BindingFlags.Static,
				new MethodBase[] { typeof(string).GetMethod("IsNullOrEmpty") }, ref args, null, CultureInfo.InvariantCulture, null, out state);

			Assert.Equal("IsNullOrEmpty", method?.Name);
		}

		[Fact]
		public void AGenericMethodIsBoundWithItsTypeArguments()
		{
			object[] args = { new[] { 4, 5, 6 }, 5 };
			object state;
			MethodBase method = new ReflectionBinder(typeof(int), new[] { typeof(int) }).BindToMethod(BindingFlags.Public | BindingFlags.Static,
				typeof(Array).GetMethods().Where(m => m.Name == "IndexOf").ToArray(), ref args, null, CultureInfo.InvariantCulture, null, out state);

			Assert.Equal(1, method?.Invoke(null, args));
		}
	}
}
