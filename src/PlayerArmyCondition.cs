/*
 * Condition that holds when the player has a unit stack named after the required unit type, with
 * at least the minimum count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerArmyCondition : DialogueCondition {

	[SerializeField]
	protected int _minUnits = 1;

	[SerializeField]
	protected BoardEntityType _unitType = BoardEntityType.Pesant;

	public int MinUnits{
		get{return _minUnits;}
		set{_minUnits = value;}
	}

    public BoardEntityType UnitType {
		get{return _unitType;}
		set{_unitType = value;}
	}

	/// <summary>
	/// Matches stacks by comparing their Name with the enum's name. One qualifying stack is enough,
	/// and counts from several stacks are not added together. A missing PlayerData means false.
	/// </summary>
	public override bool getConditionOutcome ()
	{
		List<UnitStackedData> units = new List<UnitStackedData>();
		bool returnBool = false;

		if(null != PlayerData.Instance){
			units = PlayerData.Instance.Units;
		}

		foreach(UnitStackedData u in units){
			if(u.Name.Equals(UnitType.ToString()) && u.StackedUnits >= MinUnits){
				returnBool = true;
				break;
			}
		}

		return returnBool;
	}

	/// <summary>
	/// Adds a plural "s" for counts above one, for example "Require 3 Pesants."
	/// </summary>
	public override string GetName ()
	{
		string dotstring = MinUnits > 1 ? "s." : ".";
		return string.Format("Require {0} {1}{2}", MinUnits, UnitType.ToString(), dotstring);
	}

}
