/*
 * Serializable holder of a card's label name, which Card reads as its description localization
 * key.
 */
using UnityEngine;

[System.Serializable]
public class CardData {
	[SerializeField]
	private string labelName;

	public string LabelName
	{
		get
		{
			return labelName;
		}
		
		set
		{
			labelName = value;
		}
	}
}
