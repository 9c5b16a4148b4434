using System;
using UnityEngine;

/// <summary>
/// Dialogue fight outcome.
/// Create a dialogue and start it when battle was won
/// </summary>
public class DialogueFightOutcome : FightOutcomeBase 
{
	[SerializeField]
	private Dialogue mainDialogue;
	/// <summary>
	/// Destroy parent object after dialogue was completed
	/// </summary>
	[SerializeField]
	private bool destroyAfter;
	/// <summary>
	/// Object to destroy after dialogue was completed (DestroyAfter should be activated)
	/// </summary>
	[SerializeField]
	private GameObject objectToDestroy;

	public Dialogue UsedDialogue { get { return mainDialogue; } set { mainDialogue = value; }}
	public bool DestroyAfter { get { return destroyAfter; } set { destroyAfter = value; }}
	public GameObject ObjectToDestroy { get { return objectToDestroy; } set { objectToDestroy = value; }}
	
	/// <summary>
	/// Returns true since dialogue outcome should be processed after returning to world map
	/// </summary>
	/// <value><c>true</c> if wait for returning to world map; otherwise, <c>false</c>.</value>
	public override bool WaitForReturningToWorldMap {
		get { return true; }
	}

	/// <summary>
	/// Creates dialogue and activates it
	/// </summary>
	/// <param name="battleWon">If set to <c>true</c> battle was won.</param>
	public override void ProcessOutcome(bool battleWon) 
	{
		if (ProcessOnlyIfWon && !battleWon)
			return;

		GameObject helper = new GameObject ("Helper");
		// Helper is placed far away so it sits outside the visible map area.
		helper.transform.position = Vector3.one * -1000;
		DialogueTrigger trigger = helper.AddComponent<DialogueTrigger>();
		// Unsubscribed in OnDialogueEnd so a repeat run does not add a second handler.
		mainDialogue.DialogueEnd += OnDialogueEnd;
		trigger.StartDialogue (mainDialogue, destroyAfter);
	}

	private void OnDialogueEnd()
	{
		mainDialogue.DialogueEnd -= OnDialogueEnd;
		// The object is destroyed only if destroyAfter is set; destroyAfter also goes to the
		// trigger.
		if (destroyAfter && objectToDestroy != null) 
		{
			Destroy (objectToDestroy);
		}
	}
}
