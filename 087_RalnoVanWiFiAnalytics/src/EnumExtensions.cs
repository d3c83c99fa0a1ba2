using System;
using System.ComponentModel;
using System.Reflection;

namespace RalnoVan.WiFiAnalytics
{
	/// <summary>
	/// Enum helpers for the observation texts.
	/// </summary>
	internal static class EnumExtensions
	{
		/// <summary>
		/// The member's [Description] text, or its name when it has none.
		/// </summary>
		internal static string GetDescription(this System.Enum value)
		{
			FieldInfo field = value.GetType().GetField(value.ToString());
			DescriptionAttribute attribute = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
			return attribute != null ? attribute.Description : value.ToString();
		}
	}
}
