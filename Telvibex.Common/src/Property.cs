/*
 * Converts strings into typed values and reads or writes object properties through reflection.
 * Doubles, and int? values given without a culture, parse with the en-GB culture kept in a private
 * static field, so "3.5" reads as 3.5 whatever the machine culture. Plain int, bool, DateTime and
 * the reflection setters use Convert or DateTime.Parse with the current culture. Only a fixed set
 * of target types is handled: the string converters throw for any other type, while
 * SetPropertyValue leaves such properties unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Telvibex.Common
{
	public abstract class Property
	{
		/// <summary>
		/// Converts the string to a value of the given type.
		/// </summary>
		/// <param name="typeofValue">kann auch ein Nullable<Type> sein.</param>
		/// <param name="valueAsString"></param>
		/// <returns></returns>
		/// <exception cref="System.Exception"></exception>
		public static object GetValue(Type typeofValue, string valueAsString, CultureInfo cultureInfo = null)
		{
			if (valueAsString == null || typeofValue == null)
			{
				return null;
			}

			if (typeofValue == typeof(double))
			{
				return Convert.ChangeType(valueAsString, typeof(double), cultureInfo ?? _cultureInfoForNumericValues);
			}

			if (typeofValue == typeof(double?))
			{
				if (string.IsNullOrEmpty(valueAsString))
				{
					return null;
				}
				return Convert.ChangeType(valueAsString, typeof(double), cultureInfo ?? _cultureInfoForNumericValues);
			}

			if (typeofValue == typeof(int))
			{
				return Convert.ChangeType(valueAsString, typeof(int));
			}

			if (typeofValue == typeof(int?))
			{
				if (string.IsNullOrEmpty(valueAsString))
				{
					return null;
				}
				return Convert.ChangeType(valueAsString, typeof(int), cultureInfo ?? _cultureInfoForNumericValues);
			}

			if (typeofValue == typeof(bool))
			{
				return Convert.ChangeType(valueAsString, typeof(bool));
			}

			throw new Exception("Typ (noch) nicht berücksichtigt!");
		}

		/// <summary>
		/// Finds the public property by exact, case-sensitive name and returns its value's
		/// ToString(), or null when the property is missing or its value is null.
		/// </summary>
		public static string GetValusAsString<TItem>(TItem item, string nameOfProperty)
		{
			var propertdy = typeof(TItem).GetProperties().ToList().SingleOrDefault(m => m.Name == nameOfProperty);

			return propertdy?.GetValue(item)?.ToString();
		}

		/// <summary>
		/// Same type dispatch as the Type overload, but a null string, or an empty one for a
		/// nullable target, returns default(TReturn), for example 0 when TReturn is int.
		/// </summary>
		public static TReturn GetValue<TReturn>(string valueAsString, CultureInfo cultureInfo = null)
		{
			if (valueAsString == null)
			{
				return default;
			}

			if (typeof(TReturn) == typeof(double))
			{
				return (TReturn) Convert.ChangeType(valueAsString, typeof(double), cultureInfo ?? _cultureInfoForNumericValues);
			}

			if (typeof(TReturn) == typeof(double?))
			{
				if (string.IsNullOrEmpty(valueAsString))
				{
					return default;
				}
				return (TReturn) Convert.ChangeType(valueAsString, typeof(double), cultureInfo ?? _cultureInfoForNumericValues);
			}

			if (typeof(TReturn) == typeof(int))
			{
				return (TReturn) Convert.ChangeType(valueAsString, typeof(int));
			}

			if (typeof(TReturn) == typeof(int?))
			{
				if (string.IsNullOrEmpty(valueAsString))
				{
					return default;
				}
				return (TReturn) Convert.ChangeType(valueAsString, typeof(int), cultureInfo ?? _cultureInfoForNumericValues);
			}

			if (typeof(TReturn) == typeof(bool))
			{
				return (TReturn) Convert.ChangeType(valueAsString, typeof(bool));
			}

			throw new Exception("Typ (noch) nicht berücksichtigt!");
		}

		/// <summary>
		/// Applies each pair in turn through SetPropertyValue; obj itself is only written through,
		/// never replaced.
		/// </summary>
		public static void SetObjectValues(Type selectedType, IEnumerable<KeyValuePairExt<PropertyInfo, object>> propertyInfos, ref object obj)
		{
			foreach (var currPropInfo in propertyInfos)
			{
				SetPropertyValue(selectedType, obj, currPropInfo);
			}
		}

		/// <summary>
		/// The property is looked up by name on type, so the key may come from another type with a
		/// same-named property. Enum text that fails to parse, an empty nullable DateTime and any
		/// unlisted property type leave tmpValue null, and then the property is not written.
		/// </summary>
		public static void SetPropertyValue(Type type, object objToSet, KeyValuePairExt<PropertyInfo, object> currentPropertyInfo)
		{
			var tmpProperty = type.GetProperty(currentPropertyInfo.Key.Name);
			object tmpValue = null;

			if (currentPropertyInfo.Key.PropertyType == typeof(bool))
			{
				tmpValue = Convert.ToBoolean(currentPropertyInfo.Value);
			}
			else if (currentPropertyInfo.Key.PropertyType.IsEnum)
			{
				try
				{
					var enumValue = Enum.Parse(tmpProperty.PropertyType, currentPropertyInfo.Value.ToString());
					tmpValue = Enum.ToObject(tmpProperty.PropertyType, enumValue);
				}
				catch (Exception)
				{
					tmpValue = null;
				}
			}
			else if (currentPropertyInfo.Key.PropertyType == typeof(int))
			{
				tmpValue = Convert.ToInt32(currentPropertyInfo.Value);
			}
			else if (currentPropertyInfo.Key.PropertyType == typeof(DateTime?))
			{
				if(string.IsNullOrEmpty(currentPropertyInfo.Value?.ToString()) == false)
				{
					tmpValue = DateTime.Parse(currentPropertyInfo.Value.ToString());
				}
			}
			else if (currentPropertyInfo.Key.PropertyType == typeof(DateTime))
			{
				tmpValue = DateTime.Parse(currentPropertyInfo.Value.ToString());
			}
			else if (currentPropertyInfo.Key.PropertyType == typeof(string))
			{
				tmpValue = currentPropertyInfo.ValueAsString;
			}
			else if (currentPropertyInfo.Key.PropertyType == typeof(long))
			{
				tmpValue = Convert.ToInt64(currentPropertyInfo.Value);
			}

			if (tmpValue != null)
			{
				tmpProperty.SetValue(objToSet, tmpValue, null);
			}
		}

		/// <summary>
		/// Returns false when no property has that name. A nullable property type is unwrapped
		/// first, so the value 5 written to an int? property goes through Convert.ChangeType to int
		/// and is then stored.
		/// </summary>
		public static bool SetPropertyValue(object objToSet, string propertyName, object value)
		{
			PropertyInfo propertyInfo = objToSet.GetType().GetProperty(propertyName);
			if (propertyInfo == null)
			{
				return false;
			}

			Type tmpPropertyType = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;
			object tmpValue = (value == null) ? null : Convert.ChangeType(value, tmpPropertyType);

			propertyInfo.SetValue(objToSet, tmpValue, null);

			return true;
		}

		// only used in this class as a helper
		private static CultureInfo _cultureInfoForNumericValues = new CultureInfo("en-GB");
	}
}
