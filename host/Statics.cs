// Puts the game's static state back as a fresh start of the program finds it, so each test (or
// each start in one process) begins afresh, as Engine.Reset does for the engine's own state.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Host
{
	public static class Statics
	{
		const BindingFlags S = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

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
		/// Every static field of the game (src/) gets back its value at program start: singletons and
		/// events go back to null, numbers and flags to their first values, and static lists and
		/// dictionaries (even readonly ones) back to their first contents. The first call only records
		/// those values.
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
				return;
			}

			foreach (var pair in initial)
			{
				FieldInfo f = pair.Key;
				Start start = pair.Value;
				if (!f.IsInitOnly)
				{
					try
					{
						f.SetValue(null, start.Value);
					}
					catch (System.FieldAccessException)
					{
					}
				}
				if (start.Items != null && start.Value is IList list)
				{
					list.Clear();
					foreach (object item in start.Items)
						list.Add(item);
				}
				else if (start.Entries != null && start.Value is IDictionary dict)
				{
					dict.Clear();
					foreach (DictionaryEntry e in start.Entries)
						dict[e.Key] = e.Value;
				}
			}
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
					fields = type.GetFields(S);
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
