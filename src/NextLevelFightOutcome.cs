using System;
using UnityEngine;

/// <summary>
/// Next level fight outcome.
/// Activating it leads to loading next game level with offering battle to go
/// </summary>
[Serializable]
public class NextLevelFightOutcome : FightOutcomeBase 
{
	[SerializeField]
	private AllScenes nextLevelToload = AllScenes.Level_02_MainMenu;
	private NextLevelPopup popup;

	public AllScenes NextLevelToLoad { get { return nextLevelToload; } set { nextLevelToload = value; }}

	/// <summary>
	/// Outcome processing logic
	/// Starts next level loading (with a popup offering to battle or not, saving or not, etc)
	/// </summary>
	/// <param name="battleWon">Was battle won or not.</param>
	public override void ProcessOutcome(bool battleWon) 
	{
		// check condition
		if (ProcessOnlyIfWon && !battleWon)
			return;

		// The level loads only when the popup calls LoadNextLevel; closing without that loads
		// nothing.
		GameObject temporaryGameObject = new GameObject("PopupTemp");
		popup = temporaryGameObject.AddComponent<NextLevelPopup>();
		popup.OnClose += DestroyPopup;
		popup.setAndActivatePopup(LoadNextLevel);
	}

	/// <summary>
	/// Loads the next level.
	/// </summary>
	private void LoadNextLevel()
	{
		// Scene is loaded by its enum name, so enum names must match scene names.
		GameMaster.Instance.LoadLevel(nextLevelToload.ToString(), true);
	}

	private void DestroyPopup()
	{
		if (popup != null) {
			popup.OnClose = null;
			GameObject.Destroy(popup);
		}
	}
}
