/*
 * Serializable spell data: the point-cloud gesture template and the localization key for the
 * spell's description text.
 */
using UnityEngine;

[System.Serializable]
public class SpellData 
{
	[SerializeField] private PointCloudGestureTemplate gesture;
	[SerializeField] private string spellDescriptionKey;


	public PointCloudGestureTemplate Gesture{ 
		get{ return this.gesture;}
	}

	public string SpellDescriptionKey{
		get{ return this.spellDescriptionKey;}
		set{ this.spellDescriptionKey = value;}
	}
}
