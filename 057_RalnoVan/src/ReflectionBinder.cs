/*
 * Reflection binder that picks the first candidate whose parameter, field or property types equal
 * the requested types exactly, with no widening or conversion. A return type and generic type
 * arguments given at construction narrow method selection: with type arguments only generic method
 * definitions are tried, each closed over those arguments, and without them only non-generic
 * methods are tried. Argument reordering does nothing, and value conversion gives null when the
 * cast is invalid.
 */
using System;
using System.Globalization;
using System.Reflection;

internal sealed class ReflectionBinder : Binder
{
	private Type returnType;

	private Type[] typeArguments;

	private bool hasTypeArguments;

	public ReflectionBinder()
	{
	}

	public ReflectionBinder(Type returnType)
	{
		this.returnType = returnType;
	}

	public ReflectionBinder(Type returnType, Type[] typeArguments)
	{
		this.returnType = returnType;
		this.typeArguments = typeArguments;
		// Computed once so every bind call splits generic and non-generic candidates the same way;
		// an empty array counts as no type arguments.
		hasTypeArguments = typeArguments != null && typeArguments.Length != 0;
	}

	public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
	{
		FieldInfo[] fields = match;
		FieldInfo result = default(FieldInfo);
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo fieldInfo = fields[i];
			// Only an exact runtime type match counts, so a field typed as a base class or
			// interface of the value is not chosen; no match returns null.
			if (fieldInfo.FieldType.Equals(value.GetType()))
			{
				result = fieldInfo;
				break;
			}
		}
		return result;
	}

	public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
	{
		state = null;
		MethodBase result = default(MethodBase);
		for (int i = 0; i < match.Length; i++)
		{
			MethodBase methodBase = match[i];
			// Skips generic definitions when no type arguments were given, and non-generic methods
			// when they were.
			if (hasTypeArguments != methodBase.IsGenericMethodDefinition)
			{
				continue;
			}
			if (hasTypeArguments)
			{
				try
				{
					// MakeGenericMethod throws when the arity or constraints don't fit, and the
					// candidate is then skipped instead of failing the whole bind.
					methodBase = ((MethodInfo)methodBase).MakeGenericMethod(typeArguments);
				}
				catch (Exception)
				{
					continue;
				}
			}
			ParameterInfo[] parameters = methodBase.GetParameters();
			if (!ParametersMatch(parameters, args))
			{
				continue;
			}
			result = methodBase;
			break;
		}
		return result;
	}

	public override object ChangeType(object value, Type type, CultureInfo culture)
	{
		try
		{
			return Convert.ChangeType(value, type);
		}
		catch (InvalidCastException)
		{
			// Only InvalidCastException becomes null; other Convert failures such as
			// FormatException still propagate.
			return null;
		}
	}

	public override void ReorderArgumentArray(ref object[] args, object state)
	{
	}

	public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
	{
		MethodBase result = default(MethodBase);
		for (int i = 0; i < match.Length; i++)
		{
			MethodBase methodBase = match[i];
			if (hasTypeArguments != methodBase.IsGenericMethodDefinition)
			{
				continue;
			}
			if (hasTypeArguments)
			{
				Type[] genericArguments = methodBase.GetGenericArguments();
				// Rejects wrong arity before closing the method, e.g. two type arguments against a
				// method with one type parameter.
				if (genericArguments.Length != typeArguments.Length)
				{
					continue;
				}
			}
			if (methodBase is MethodInfo)
			{
				MethodInfo methodInfo = (MethodInfo)methodBase;
				if (hasTypeArguments)
				{
					try
					{
						methodBase = (methodInfo = methodInfo.MakeGenericMethod(typeArguments));
					}
					catch (Exception)
					{
						continue;
					}
				}
				// Only methods get the return type check, and it runs after closing, so a generic
				// return type is compared in its constructed form.
				if (returnType != null && !methodInfo.ReturnType.Equals(returnType))
				{
					continue;
				}
			}
			ParameterInfo[] parameters = methodBase.GetParameters();
			if (!ParametersMatch(parameters, types))
			{
				continue;
			}
			result = methodBase;
			break;
		}
		return result;
	}

	public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
	{
		PropertyInfo[] properties = match;
		PropertyInfo result = default(PropertyInfo);
		for (int i = 0; i < properties.Length; i++)
		{
			PropertyInfo propertyInfo = properties[i];
			// This returnType is the parameter passed in, not the field set at construction.
			if (!propertyInfo.PropertyType.Equals(returnType))
			{
				continue;
			}
			ParameterInfo[] indexParameters = propertyInfo.GetIndexParameters();
			if (ParametersMatch(indexParameters, indexes))
			{
				result = propertyInfo;
				break;
			}
		}
		return result;
	}

	private bool ParametersMatch(ParameterInfo[] parameters, object[] args)
	{
		bool result;
		if (parameters.Length != args.Length)
		{
			result = false;
		}
		else
		{
			result = true;
			for (int i = 0; i < parameters.Length; i++)
			{
				// A null argument matches any parameter type because its type can't be read; every
				// other argument needs exact type equality.
				if (args[i] != null && !parameters[i].ParameterType.Equals(args[i].GetType()))
				{
					result = false;
				}
				if (!result)
				{
					break;
				}
			}
		}
		return result;
	}

	private static bool ParametersMatch(ParameterInfo[] parameters, Type[] types)
	{
		bool result;
		if (parameters.Length != types.Length)
		{
			result = false;
		}
		else
		{
			result = true;
			for (int i = 0; i < parameters.Length; i++)
			{
				// Unlike the object overload there is no leniency here; every position must be the
				// identical type.
				if (!parameters[i].ParameterType.Equals(types[i]))
				{
					result = false;
				}
				if (!result)
				{
					break;
				}
			}
		}
		return result;
	}
}
