// Puts the game's static state back as a fresh start of the program finds it, so each test (or
// each start in one process) begins afresh, as Engine.Reset does for the engine's own state.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Host
{
	public static class Statics
	{
		const BindingFlags DeclaredStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		sealed class Start
		{
			public object Value;
			public object[] Items;                  // a list's items
			public DictionaryEntry[] Entries;       // a dictionary's entries
		}

		// Every static field of the game as the program starts, taken once before any game code ran.
		static Dictionary<FieldInfo, Start> initial;

		static readonly Assembly GameAssembly = typeof(GameMaster).Assembly;

		/// <summary>
		/// Every static field of the game (src/) as a new process has it: singletons, other game
		/// objects and events go back to null; numbers, flags and strings to their first values; static
		/// lists and dictionaries (readonly ones too) to their first contents, and emptied when they hold
		/// engine objects (all destroyed by Engine.Reset). The first values are read at the first call,
		/// so make it before game code changes them (HostSetup.Setup does; tests that run game code
		/// without the host are not harmed, since what they leave in singletons, events and object lists
		/// is dropped).
		/// </summary>
		public static void Reset()
		{
			if (initial == null)
			{
				initial = new Dictionary<FieldInfo, Start>();
				foreach (FieldInfo f in Fields())
				{
					object value;
					if (!TryGet(f, out value))
						continue;
					var start = new Start { Value = value };
					if (value is IList list && !(value is System.Array))
					{
						start.Items = new object[list.Count];
						list.CopyTo(start.Items, 0);
					}
					else if (value is IDictionary dict)
					{
						start.Entries = new DictionaryEntry[dict.Count];
						dict.CopyTo(start.Entries, 0);
					}
					initial[f] = start;
				}
			}

			foreach (var pair in initial)
			{
				FieldInfo f = pair.Key;
				Start start = pair.Value;
				System.Type t = f.FieldType;
				bool dropped = typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(System.Delegate).IsAssignableFrom(t)
					|| (t.IsClass && !t.IsArray && t.Assembly == GameAssembly && start.Items == null && start.Entries == null);
				if (!f.IsInitOnly)
				{
					try
					{
						f.SetValue(null, dropped ? null : start.Value);
					}
					catch (System.FieldAccessException)
					{
					}
				}
				if (start.Items != null && start.Value is IList list)
				{
					list.Clear();
					if (!HoldsEngineObjects(t))
					{
						foreach (object item in start.Items)
							list.Add(item);
					}
				}
				else if (start.Entries != null && start.Value is IDictionary dict)
				{
					dict.Clear();
					if (!HoldsEngineObjects(t))
					{
						foreach (DictionaryEntry e in start.Entries)
							dict[e.Key] = e.Value;
					}
				}
			}
		}

		static bool HoldsEngineObjects(System.Type collection)
		{
			foreach (System.Type arg in collection.IsGenericType ? collection.GetGenericArguments() : System.Type.EmptyTypes)
			{
				if (typeof(UnityEngine.Object).IsAssignableFrom(arg))
					return true;
			}
			return false;
		}

		static bool TryGet(FieldInfo f, out object value)
		{
			try
			{
				value = f.GetValue(null);
				return true;
			}
			catch (System.Exception)
			{
				value = null;
				return false;
			}
		}

		static IEnumerable<FieldInfo> Fields()
		{
			System.Type[] types;
			try
			{
				types = GameAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = System.Array.FindAll(e.Types, t => t != null);
			}
			foreach (System.Type type in types)
			{
				// Generic definitions have no statics to read; compiler-made closures and caches keep.
				if (type.ContainsGenericParameters || type.Name.Contains("<"))
					continue;
				FieldInfo[] fields;
				try
				{
					fields = type.GetFields(DeclaredStatic);
				}
				catch (System.TypeLoadException)
				{
					continue;
				}
				foreach (FieldInfo f in fields)
				{
					if (f.IsLiteral)
						continue;
					if (f.Name.Contains("<") && !f.Name.EndsWith("k__BackingField"))
						continue;
					yield return f;
				}
			}
		}
	}
}
