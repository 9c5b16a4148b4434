/*
 * Condition that holds when the player's level is at least minLevel.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevelCondition : DialogueCondition {

	[SerializeField]
	protected int minLevel = 1;

	public int MinLevel{
		get{return minLevel;}
		set{minLevel = value;}
	}

	/// <summary>
	/// Without PlayerData the level is taken as 1, so the default minLevel of 1 still passes.
	/// </summary>
	public override bool getConditionOutcome ()
	{
		int playerLevel = 1;
		if(null != PlayerData.Instance){
			playerLevel = PlayerData.Instance.Stats.Level;
		}

		if(playerLevel >= minLevel) return true;

		return false;
	}

	public override string GetName ()
	{
		return string.Format("Level {0} required",minLevel);
	}
}
