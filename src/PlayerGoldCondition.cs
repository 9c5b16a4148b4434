/*
 * Condition that holds when the player's gold reaches minGold.
 */
using UnityEngine;

[System.Serializable]
public class PlayerGoldCondition : DialogueCondition {

	[SerializeField]
	protected int minGold = 1;

	public int MinGold{
		get{return minGold;}
		set{minGold = value;}
	}

	/// <summary>
	/// Gold counts as 0 without PlayerData, so any positive minGold then fails.
	/// </summary>
	public override bool getConditionOutcome ()
	{
		int playerGold = 0;
		if(null != PlayerData.Instance){
			playerGold = PlayerData.Instance.Stats.Gold;
		}

		if(playerGold >= minGold) return true;

		return false;
	}

	public override string GetName ()
	{
		return string.Format("{0} gold required",minGold);
	}
}
