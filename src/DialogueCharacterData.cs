using UnityEngine;

/// <summary>
/// One participant of a dialogue: the name its texts are keyed by, the model shown while the
/// dialogue runs (spawned from the prefab, none for a storyteller), and its text colour.
/// </summary>
[System.Serializable]
public class DialogueCharacterData {

	[SerializeField]
	private string characterObjectName;
	[SerializeField]
	private GameObject characterModelPrefab;
	[SerializeField]
	private bool isStoryteller;
	[SerializeField]
	private bool isAnonymous;
	[SerializeField]
	private Color textColor = Color.white;

	private GameObject characterModel;

	#region Properties
	public string CharacterObjectName{
		get { return characterObjectName; }
	}

	/// <summary>
	/// The spawned model; null before setupDialogueModel and for a storyteller.
	/// </summary>
	public GameObject CharacterModel{
		get { return characterModel; }
	}

	public bool IsStoryteller{
		get { return isStoryteller; }
	}

	public bool IsAnonymous{
		get { return isAnonymous; }
	}

	public Color TextColor{
		get { return textColor; }
	}
	#endregion

	#region PublicMethods
	/// <summary>
	/// Spawns the model and lights it from the dialogue's light probe anchor.
	/// </summary>
	public void setupDialogueModel(Transform lightProbeAnchor){
		if (isStoryteller)
		{
			return;
		}

		characterModel = (GameObject)Object.Instantiate(characterModelPrefab);
		foreach (Renderer modelRenderer in characterModel.GetComponentsInChildren<Renderer>(true))
		{
			modelRenderer.lightProbeAnchor = lightProbeAnchor;
		}
	}

	public void destroyDialogueModel(){
		if (characterModel != null)
		{
			Object.Destroy(characterModel);
		}
		characterModel = null;
	}
	#endregion
}
