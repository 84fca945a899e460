/*
 * Lazily yields one InjectableInfo for each instance field, then each writable property, public or
 * not, that carries InjectAttribute (inherited lookup included), pairing its name and declared
 * type with a setter that writes a value into a given object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace JALTEVIO.Framework
{
	/// <summary>
	/// Finds the fields and properties marked [Inject] on a type, with a setter for each.
	/// </summary>
	internal static class InjectablesFinder
	{
		public static IEnumerable<InjectableInfo> getFieldAndPropertyInjectable(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (FieldInfo field in type.GetFields(flags))
			{
				if (field.IsDefined(typeof(InjectAttribute), true))
				{
					// Copied into a local so each setter closure keeps its own field, not the loop
					// variable.
					FieldInfo f = field;
					yield return new InjectableInfo { SourceName = f.Name, ContractType = f.FieldType, Setter = (obj, value) => f.SetValue(obj, value) };
				}
			}
			foreach (PropertyInfo property in type.GetProperties(flags))
			{
				// A marked property with no set accessor is skipped.
				if (property.CanWrite && property.IsDefined(typeof(InjectAttribute), true))
				{
					PropertyInfo p = property;
					yield return new InjectableInfo { SourceName = p.Name, ContractType = p.PropertyType, Setter = (obj, value) => p.SetValue(obj, value, null) };
				}
			}
		}
	}
}
