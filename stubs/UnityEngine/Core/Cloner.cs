// Stand-in for the engine's Instantiate (engine not rebuilt): copies serialized state, remapping references inside the copy.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		const int MaxDepth = 10;

		internal static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null)
			{
				go = comp.gameObject;
			}
			if (go == null)
			{
				return CloneAsset(original);
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			Engine.deferDepth++;
			GameObject copy;
			try
			{
				copy = CloneTree(go, null, map, sources);
				foreach (Component src in sources)
				{
					Component dst = (Component)map[src];
					if (src is Transform st)
					{
						Transform dt = (Transform)dst;
						dt.localPosition = st.localPosition;
						dt.localRotation = st.localRotation;
						dt.localScale = st.localScale;
					}
					else
					{
						CopyFields(src, dst, map);
						Behaviour sb = src as Behaviour;
						if (sb != null)
						{
							((Behaviour)dst).behaviourEnabled = sb.behaviourEnabled;
						}
					}
				}
				copy.transform.localPosition = go.transform.position;
				copy.transform.localRotation = go.transform.rotation;
				copy.name = go.name + "(Clone)";
				foreach (Component src in sources)
				{
					((Component)map[src]).OnCloned(src);
				}
			}
			finally
			{
				Engine.deferDepth--;
			}
			if (Engine.deferDepth == 0 && !copy.isAsset)
			{
				foreach (Component src in sources)
				{
					Engine.Refresh((Component)map[src]);
				}
			}
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject dst = new GameObject(src.name);
			dst.selfActive = src.selfActive;
			dst.tag = src.tag;
			dst.layer = src.layer;
			if (parent != null)
			{
				dst.transform.AttachRaw(parent);
			}
			map[src] = dst;
			map[src.transform] = dst.transform;
			sources.Add(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component nc = (Component)System.Activator.CreateInstance(c.GetType(), true);
				dst.Attach(nc);
				map[c] = nc;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.children)
			{
				CloneTree(child.gameObject, dst.transform, map, sources);
			}
			return dst;
		}

		static Object CloneAsset(Object original)
		{
			System.Type type = original.GetType();
			Object copy;
			if (IsEngineType(type))
			{
				copy = (Object)typeof(object).GetMethod("MemberwiseClone", Declared).Invoke(original, null);
				copy.InitAsCopy();
				for (System.Type t = type; t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Declared))
					{
						object v = f.GetValue(original);
						if (v is IList)
						{
							f.SetValue(copy, CopyValue(v, new Dictionary<Object, Object>(), 0, true));
						}
					}
				}
			}
			else
			{
				copy = (Object)System.Activator.CreateInstance(type, true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
			}
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject)
			{
				Engine.otherObjects.Add(copy);
			}
			return copy;
		}

		static bool IsEngineType(System.Type t)
		{
			return t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly;
		}

		static bool IsBase(System.Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		// Copies the fields Unity would serialize (for the engine's own types: every field).
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			CopyFields(src, dst, map, 0, IsBase);
		}

		// The serialized fields of src's type and its bases up to (not including) the first one stop accepts.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth, System.Func<System.Type, bool> stop)
		{
			for (System.Type t = src.GetType(); !stop(t); t = t.BaseType)
			{
				bool all = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsLiteral || f.IsDefined(typeof(System.NonSerializedAttribute), false) || (f.IsInitOnly && !all))
					{
						continue;
					}
					if (!all && !(IsSerializedField(f) && IsSerializableType(f.FieldType)))
					{
						continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth, all));
				}
			}
		}

		static bool IsMarkedSerializable(System.Type t)
		{
			return t.IsDefined(typeof(System.SerializableAttribute), false);
		}

		static bool IsSerializedField(FieldInfo f)
		{
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool IsSerializableType(System.Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);
			}
			if (t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly)
			{
				return t.IsValueType || IsMarkedSerializable(t);
			}
			return IsMarkedSerializable(t) && !t.IsAbstract && !t.IsInterface && !typeof(System.Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool all)
		{
			// A null stays null in the copy; Unity's serializer fills a null field of a
			// [Serializable] class type with a new default instance.
			if (value == null)
			{
				return null;
			}
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			System.Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && IsEngineType(t)))
			{
				return value;
			}
			if (depth > MaxDepth)
			{
				return null;
			}
			System.Array array = value as System.Array;
			if (array != null)
			{
				if (array.Rank != 1)
				{
					return array.Clone();
				}
				System.Array copy = System.Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, all), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)System.Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map, depth + 1, all));
				}
				return list;
			}
			if (typeof(System.Delegate).IsAssignableFrom(t) || !(IsMarkedSerializable(t) || t.IsValueType) || (t.Namespace != null && t.Namespace.StartsWith("System")))
			{
				return value;
			}
			// The copy takes the value's runtime type, so a subclass keeps its type and fields;
			// Unity's serializer uses the field's declared type.
			object result = t.IsValueType ? System.Activator.CreateInstance(t) : CreateBlank(t);
			CopyNested(value, result, map, depth + 1);
			return result;
		}

		static object CreateBlank(System.Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// A [Serializable] class or struct inside a component: its serialized fields, deeply.
		static void CopyNested(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			CopyFields(src, dst, map, depth, t => t == null || t == typeof(object) || t == typeof(System.ValueType));
		}
	}
}
