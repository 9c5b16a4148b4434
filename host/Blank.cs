// What a scene or prefab file gives a component besides the values the host sets: Unity's
// deserialization defaults and blank placeholder objects for the art and widgets it references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// [NonSerialized] and [Serializable] are what Unity's serializer reads too; the runtime marks them obsolete
// only for its own formatters.
#pragma warning disable SYSLIB0050

namespace Host
{
	public static class Blank
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Assembly EngineAssembly = typeof(GameObject).Assembly;

		/// <summary>The fields Unity serializes on an object of this type (base types first).</summary>
		public static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != EngineAssembly; t = t.BaseType)
				chain.Insert(0, t);
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
						continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					yield return f;
				}
			}
		}

		/// <summary>
		/// Unity's deserialization defaults for every project component on the object and its children:
		/// a serialized string is never null (""), an array or List is never null (empty), a
		/// [Serializable] class field is never null (a new instance, filled the same way).
		/// </summary>
		public static void Defaults(GameObject root)
		{
			foreach (Component c in root.GetComponentsInChildren<Component>(true))
			{
				if (c != null && IsProjectType(c.GetType()))
					Defaults(c, 0);
			}
		}

		/// <summary>
		/// Fills every still-null serialized field of an engine or NGUI type (a GameObject, or a
		/// Component defined by the stand-ins) on every project component under root with a blank
		/// child object carrying that component, named after the field. Children made here are not
		/// visited again.
		/// </summary>
		public static void Fill(GameObject root)
		{
			var components = new List<Component>();
			foreach (Component c in root.GetComponentsInChildren<Component>(true))
			{
				if (c != null && IsProjectType(c.GetType()))
					components.Add(c);
			}
			foreach (Component c in components)
				Fill(c);
		}

		public static void Fill(Component c)
		{
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) as UnityEngine.Object != null)
					continue;
				if (t == typeof(GameObject))
				{
					f.SetValue(c, Child(c.gameObject, FieldLabel(f)));
				}
				else if (t == typeof(Transform))
				{
					f.SetValue(c, Child(c.gameObject, FieldLabel(f)).transform);
				}
				else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == EngineAssembly && !t.IsAbstract)
				{
					GameObject child = Child(c.gameObject, FieldLabel(f));
					if (typeof(Collider).IsAssignableFrom(t))
						child.layer = WorldMap.IgnoreRaycastLayer; // a placeholder must not catch rays
					f.SetValue(c, child.AddComponent(t));
				}
			}
		}

		/// <summary>Defaults, then Fill: what a scene file gives every component the builder made.</summary>
		public static void Complete(GameObject root)
		{
			Defaults(root);
			Fill(root);
		}

		public static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.layer = parent.layer;
			return go;
		}

		static string FieldLabel(FieldInfo f)
		{
			return f.Name.TrimStart('_');
		}

		public static bool IsProjectType(Type t)
		{
			return t.Assembly != EngineAssembly && t.Assembly != typeof(Blank).Assembly;
		}

		static void Defaults(object obj, int depth)
		{
			// Unity stops at a nesting depth of 7 (it warns about cycles past that).
			if (depth > 7)
				return;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				Type t = f.FieldType;
				object value = f.GetValue(obj);
				if (value == null)
				{
					value = DefaultFor(t);
					if (value != null)
						f.SetValue(obj, value);
				}
				if (value == null || value is UnityEngine.Object || value is string)
					continue;
				if (IsSerializableClass(t))
				{
					Defaults(value, depth + 1);
				}
				else if (value is IList list && ElementType(t) is Type elem && IsSerializableClass(elem))
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (list[i] == null)
						{
							list[i] = New(elem);
						}
						if (list[i] != null)
							Defaults(list[i], depth + 1);
					}
				}
			}
		}

		static object DefaultFor(Type t)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray && t.GetArrayRank() == 1)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(t);
			if (IsSerializableClass(t))
				return New(t);
			return null;
		}

		static object New(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return null;
			}
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray)
				return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return t.GetGenericArguments()[0];
			return null;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsArray && !t.IsGenericType && t != typeof(string)
				&& !typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Attributes & TypeAttributes.Serializable) != 0;
		}
	}
}
