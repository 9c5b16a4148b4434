// The host's inspector: sets and reads serialized fields by name, as a scene or prefab file would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Host
{
	/// <summary>
	/// Sets a field (or, failing that, a settable property) by name on an object, whatever its access,
	/// looking through the base types too. Values are converted as the inspector would: a string to an
	/// enum, a number to the field's numeric type, a list or array to the field's array or List type.
	/// A name that matches nothing throws, so a renamed field shows at once.
	/// </summary>
	public static class Fields
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static T Set<T>(T target, string name, object value)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target), "Set(null, \"" + name + "\")");
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType));
					return target;
				}
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Convert(value, p.PropertyType));
					return target;
				}
			}
			throw new MissingFieldException(target.GetType().FullName, name);
		}

		/// <summary>True when the object's type (or a base) declares a field or settable property of that name.</summary>
		public static bool Has(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				if (t.GetField(name, All) != null)
					return true;
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null && p.CanWrite)
					return true;
			}
			return false;
		}

		/// <summary>Sets the field only if it exists (for members whose owners may still rename them).</summary>
		public static bool TrySet(object target, string name, object value)
		{
			if (target == null || !Has(target, name))
				return false;
			Set(target, name, value);
			return true;
		}

		public static object Get(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null)
					return f.GetValue(target);
				PropertyInfo p = t.GetProperty(name, All);
				if (p != null && p.CanRead && p.GetIndexParameters().Length == 0)
					return p.GetValue(target);
			}
			throw new MissingFieldException(target.GetType().FullName, name);
		}

		/// <summary>Builds a [Serializable] data object and sets its fields: New&lt;UnitProperties&gt;(("type", ...), ...).</summary>
		public static T New<T>(params (string name, object value)[] fields)
		{
			T obj = (T)Activator.CreateInstance(typeof(T), true);
			foreach (var (name, value) in fields)
				Set(obj, name, value);
			return obj;
		}

		public static object Convert(object value, Type to)
		{
			if (value == null)
				return null;
			Type from = value.GetType();
			if (to.IsAssignableFrom(from))
				return value;
			if (to.IsEnum)
			{
				if (value is string s)
					return Enum.Parse(to, s, true);
				return Enum.ToObject(to, value);
			}
			if (to.IsArray && value is IEnumerable seq && !(value is string))
			{
				Type elem = to.GetElementType();
				var items = new List<object>();
				foreach (object o in seq)
					items.Add(Convert(o, elem));
				Array arr = Array.CreateInstance(elem, items.Count);
				for (int i = 0; i < items.Count; i++)
					arr.SetValue(items[i], i);
				return arr;
			}
			if (to.IsGenericType && to.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable seq2 && !(value is string))
			{
				Type elem = to.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(to);
				foreach (object o in seq2)
					list.Add(Convert(o, elem));
				return list;
			}
			if (value is IConvertible && (to.IsPrimitive || to == typeof(decimal) || to == typeof(string)))
				return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
			// Let reflection report the mismatch with the field's own message.
			return value;
		}
	}
}
