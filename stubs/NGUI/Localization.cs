// Stand-in for NGUI 2.x's Localization (plug-in not shipped): key=value table from the TextAsset Resources/Localization/<currentLanguage>.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	string mLanguage = "English";
	Dictionary<string, string> mTable;

	// Found or created on demand (kept across level loads).
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType<Localization>();
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					Object.DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null)
			mInstance = this;
	}

	// The value for key in the current language, or the key itself when missing.
	public string Get(string key)
	{
		if (mTable == null)
			mTable = Load(mLanguage);
		string value;
		if (key != null && mTable.TryGetValue(key, out value))
			return value;
		return key;
	}

	// Lines "key = value"; blank lines and lines starting with // are skipped; \n in a value is a line break.
	static Dictionary<string, string> Load(string language)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization/" + language) as TextAsset;
		if (asset == null)
			return table;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//"))
				continue;
			int eq = line.IndexOf('=');
			if (eq <= 0)
				continue;
			table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return table;
	}
}
