/*
 * Marks properties with this attribute and offers static helpers that find marked properties by
 * name or report each marked public property's name to a change callback, working from a type or
 * from an instance's runtime type.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Telvibex.Common
{
	/// <summary>
	/// on Property Changed mechanism mit Reflectiones
	/// </summary>
	public class ReadOnlyPropertyAttribute : System.Attribute
	{
		#region Methods

		/// <summary>
		/// Returns false when ownerType is null or it has no public property with that name.
		/// </summary>
		public static bool IsItReadOnlyProperty(Type ownerType, string propertyName)
		{
			var propCol = ownerType?.GetProperty(propertyName);

			if (propCol != null && propCol.CustomAttributes.Any(x => x.AttributeType == typeof(ReadOnlyPropertyAttribute)))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Calls onPropertyChanged once per marked public property. A null type or a null callback
		/// raises nothing.
		/// </summary>
		public static void NotifyReadonlyPropertyChanges(Type ownerType, Action<string> onPropertyChanged)
		{
			var tmpProperties = ownerType?.GetProperties().ToList();
			if (tmpProperties == null)
			{
				return;
			}

			foreach (PropertyInfo tmpProperty in tmpProperties)
			{
				if (tmpProperty == null)
				{
					continue;
				}

				if (tmpProperty.CustomAttributes.Any(x => x.AttributeType == typeof(ReadOnlyPropertyAttribute)) && onPropertyChanged != null)
				{
					onPropertyChanged(tmpProperty.Name);
				}
			}
		}

		public static void NotifyReadonlyPropertyChanges(object owner, Action<string> onPropertyChanged)
		{
			NotifyReadonlyPropertyChanges(owner.GetType(), onPropertyChanged);
		}

		#endregion
	}
}
