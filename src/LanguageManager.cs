using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts shown to the player, one key=value table a language read from Resources
/// "Languages/&lt;language&gt;". The language order follows LocalizationDependentScale.Localizations;
/// the chosen index is kept in the prefs. A key the table lacks shows as the key.
/// </summary>
public class LanguageManager : MonoBehaviour
{
	private const string LANGUAGE_KEY = "LANGUAGE_INDEX";
	private const string LANGUAGES_FOLDER = "Languages/";

	private static LanguageManager _instance = null;
	public static LanguageManager Instance { get { return _instance; } }

	[SerializeField]
	private string[] languages = new string[] { "English", "Polish" };
	[SerializeField]
	private string[] languageIconNames = new string[] { "Flag_English", "Flag_Polish" };

	private int currentLanguageIndex = 0;
	private Dictionary<string, string> texts = new Dictionary<string, string>();

	public int CurrentLanguageIndex
	{
		get { return currentLanguageIndex; }
	}

	public string getValue(string key)
	{
		string value;
		if (key != null && texts.TryGetValue(key, out value))
		{
			return value;
		}
		return key;
	}

	public string[] getLanguages()
	{
		return languages;
	}

	public void changeLanguage(int _index)
	{
		currentLanguageIndex = _index;
		StoredData.SaveIntValue(LANGUAGE_KEY, currentLanguageIndex);
		loadTexts();
	}

	public string getCurrentIconName()
	{
		return languageIconNames[currentLanguageIndex];
	}

	/// <summary>
	/// Each line is key=value, split at the first '='; lines without one are skipped.
	/// </summary>
	private void loadTexts()
	{
		texts.Clear();
		TextAsset table = Resources.Load(LANGUAGES_FOLDER + languages[currentLanguageIndex]) as TextAsset;
		if (table == null)
		{
			Debug.LogWarning("No texts for language " + languages[currentLanguageIndex]);
			return;
		}

		foreach (string line in table.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if (separator > 0)
			{
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
	}

	void Awake()
	{
		_instance = this;
		if (StoredData.HasKey(LANGUAGE_KEY))
		{
			currentLanguageIndex = Mathf.Clamp(StoredData.LoadIntValue(LANGUAGE_KEY), 0, languages.Length - 1);
		}
		loadTexts();
	}
}
