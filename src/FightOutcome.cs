/*
 * Dialogue outcome that hooks into the fight NPC on the parent of the dialogue's object. When that
 * NPC reports the end, the player's last input is discarded and the player is pushed back.
 */
using UnityEngine;

[System.Serializable]
public class FightOutcome : DialogueOutcome {
		
    private void DialogueEnded()
    {
        GameMaster.Instance.Player.GetComponent<PlayerControllerAttribute>().DiscardLastInput();
        // difference points from the player to the dialogue object, so subtracting its normalized
        // form moves the player one unit directly away.
        Vector3 difference = owner.Owner.gameObject.transform.position - GameMaster.Instance.Player.transform.position;
        GameMaster.Instance.Player.transform.position -= difference.normalized;
    }

	public override void processOutcome(){
        FightNPC fightNPC = owner.Owner.gameObject.transform.parent.gameObject.GetComponent<FightNPC>();
        if (null != fightNPC)
        {
            fightNPC.setupEndNotification(DialogueEnded);
        }
        else
        {
            Debug.LogWarning("NPC for fight to begin not set.");
        }
	}

    public override string GetName()
    {
        return "Fight NPC";
    }
}
