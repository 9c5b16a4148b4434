/*
 * Dialogue outcome that asks the following-character factory to create Cedric as a follower.
 */
using UnityEngine;

[System.Serializable]
public class CharacterFollowingPlayerOutcome : DialogueOutcome {
	
	public override void processOutcome(){
		FollowingCharacterFactory.Instance.CreateCedric();
	}
	
	public override string GetName(){
		return "Cedric will follow as NPC";
	}
}
