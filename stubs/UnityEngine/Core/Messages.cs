// Stand-in for the engine's message dispatch (engine not rebuilt): finds Awake/Update/... by reflection, any access.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<System.Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<System.Type, Dictionary<string, MethodInfo[]>>();

		static bool IsEngineBase(System.Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		// The overloads of the most derived declaration of that name (walking base types for private ones).
		static MethodInfo[] Candidates(System.Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				cache[type] = byName;
			}
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
			{
				return found;
			}
			found = new MethodInfo[0];
			for (System.Type t = type; !IsEngineBase(t); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						list.Add(m);
					}
				}
				if (list.Count > 0)
				{
					found = list.ToArray();
					break;
				}
			}
			byName[name] = found;
			return found;
		}

		internal static MethodInfo Find(System.Type type, string name, object value)
		{
			MethodInfo zero = null;
			MethodInfo one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					zero = zero ?? m;
				}
				else if (value == null || ps[0].ParameterType.IsInstanceOfType(value))
				{
					one = one ?? m;
				}
			}
			return value != null ? one ?? zero : zero ?? one;
		}

		internal static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0)
			{
				return null;
			}
			if (value == null && ps[0].ParameterType.IsValueType)
			{
				value = System.Activator.CreateInstance(ps[0].ParameterType);
			}
			return new object[] { value };
		}

		// Calls the message on the target if it has it; an exception is logged and the caller goes on.
		internal static bool Send(Object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, value);
			if (m == null)
			{
				return false;
			}
			Invoke(target, m, value);
			return true;
		}

		internal static void Invoke(Object target, MethodInfo m, object value)
		{
			try
			{
				object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, Args(m, value), null);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				if (routine != null && mb != null)
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (System.Exception e)
			{
				Debug.LogException(e, target);
			}
		}
	}
}
