using UnityEngine;

/// <summary>
/// Writes the text of its key, in the current language, into the UILabel beside it.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ReadLocalizedText : MonoBehaviour
{
	[SerializeField]
	private string key;

	/// <summary>
	/// Uses the latest key, so a ChangeKey made before this Start is kept.
	/// </summary>
	private void Start()
	{
		ChangeKey(key);
	}

	public void ChangeKey(string _key)
	{
		key = _key;
		GetComponent<UILabel>().text = LanguageManager.Instance.getValue(key);
	}
}
