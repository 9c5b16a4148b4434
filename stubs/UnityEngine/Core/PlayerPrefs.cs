// Stand-in for UnityEngine's PlayerPrefs (engine not rebuilt): a real key/value store kept in one text file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> store;
		static string filePath;

		// Loads that file (if present) and writes every later change back to it.
		public static void UseFile(string path)
		{
			filePath = Path.GetFullPath(path);
			store = new Dictionary<string, KeyValuePair<char, string>>();
			if (!File.Exists(filePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1)
				{
					store[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
				}
			}
		}

		/// <summary>
		/// Unity keeps preferences in a per-platform store; here the first access loads a text file
		/// named by UNITY_PLAYERPREFS, or PlayerPrefs.txt under the working directory.
		/// </summary>
		static Dictionary<string, KeyValuePair<char, string>> Store
		{
			get
			{
				if (store == null)
				{
					string path = System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
					UseFile(string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path);
				}
				return store;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		public static void Save()
		{
			Dictionary<string, KeyValuePair<char, string>> s = Store;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in s)
			{
				sb.Append(e.Value.Key).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value.Value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(filePath);
			if (!string.IsNullOrEmpty(dir))
			{
				Directory.CreateDirectory(dir);
			}
			string temp = filePath + ".tmp";
			File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
			File.Move(temp, filePath, true);
		}

		static void Set(string key, char kind, string value)
		{
			Store[key] = new KeyValuePair<char, string>(kind, value);
			// Each set rewrites the whole file at once, as DeleteKey and DeleteAll also do, unlike
			// Unity, which holds changes in memory until Save or application quit.
			Save();
		}

		static string Get(string key, char kind)
		{
			KeyValuePair<char, string> v;
			return Store.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Store.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Store.Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Store.Clear();
			Save();
		}
	}
}
