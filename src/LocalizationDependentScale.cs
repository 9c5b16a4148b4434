/*
 * When enabled, scales this object using the first pair whose language matches the language
 * manager's current index. With no match, the scale is left unchanged.
 */
using System;
using UnityEngine;

public class LocalizationDependentScale : MonoBehaviour {
	/// <summary>
	/// Values are compared by position with CurrentLanguageIndex, so English is 0 and Polish is 1;
	/// reordering the enum shifts every match.
	/// </summary>
	public enum Localizations {
		English,
		Polish,
		French,
		Italian,
		German,
		Spanish,
		Japanese,
		Korean,
		Portuguese,
		Simplified_Chinese,
		Russian
	}

	#region inspector properties
	[SerializeField]
	ScaleForLocalization[] scalePerLocalizationPairs = new ScaleForLocalization[]{};
	#endregion


	#region private methods
	void OnEnable() {
		int currentLanguageIndex = LanguageManager.Instance.CurrentLanguageIndex;
		foreach (ScaleForLocalization pair in scalePerLocalizationPairs) {
			if(pair.LanguageIndex == currentLanguageIndex) {
				// The integer is used as is, with z set to 0, so the default 55 gives (55, 55, 0).
				Vector3 newScale = new Vector3(pair.TargetScale, pair.TargetScale);
				transform.localScale = newScale;
				break;
			}
		}
	}
	#endregion

	[Serializable]
	public class ScaleForLocalization {
		[SerializeField]
		private Localizations language;

		[Range(10, 200)]
		[SerializeField]
		private int targetScale = 55;
		
		public int LanguageIndex { get { return (int)language; } } 
		public int TargetScale { get { return targetScale; } }
	}
}
